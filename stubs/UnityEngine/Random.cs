// Stand-in for Unity's Random, not the engine.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random _rng = new System.Random();

        public static void InitState(int seed) { _rng = new System.Random(seed); }

        /// <summary>
        /// Never 1 here, unlike Unity's inclusive value, so float Range likewise never returns max.
        /// </summary>
        public static float value => (float)_rng.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);
        public static float Range(float min, float max) => min + value * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (p.sqrMagnitude > 1);
                return p;
            }
        }
    }
}
