// Stand-in for Unity's Plane, not the engine.
namespace UnityEngine
{
    /// <summary>
    /// Holds only Unity's three-point constructor and GetSide.
    /// </summary>
    public struct Plane
    {
        readonly Vector3 _Normal;
        readonly float _Distance;

        public Plane(Vector3 a, Vector3 b, Vector3 c)
        {
            _Normal = Vector3.Cross(b - a, c - a).normalized;
            _Distance = -Vector3.Dot(_Normal, a);
        }

        public bool GetSide(Vector3 point) => Vector3.Dot(_Normal, point) + _Distance > 0;
    }
}
