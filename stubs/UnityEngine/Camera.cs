// Stand-in for Unity's Camera, not the engine: nothing is rendered.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera in the loaded scenes.</summary>
        public static Camera main
        {
            get
            {
                var cameras = Engine.Live<Camera>();
                return cameras.Count > 0 ? cameras[0] : null;
            }
        }
    }
}
