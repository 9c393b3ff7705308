// Stand-in for Unity's LOD and LODGroup, not the engine: the group keeps its levels.
namespace UnityEngine
{
    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;

        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
        {
            this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
            this.renderers = renderers;
        }
    }

    public sealed class LODGroup : Component
    {
        [SerializeField]
        LOD[] _LODs = new LOD[0];

        public void SetLODs(LOD[] lods)
        {
            _LODs = (LOD[])lods.Clone();
        }

        public LOD[] GetLODs()
        {
            return (LOD[])_LODs.Clone();
        }
    }
}
