// Stand-in for Unity's Gizmos, not the engine: it records what is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        /// <summary>Each sphere drawn: centre, radius and the colour at the time.</summary>
        public static List<(Vector3 center, float radius, Color color)> Spheres { get; } = new List<(Vector3, float, Color)>();

        public static void DrawSphere(Vector3 center, float radius)
        {
            Spheres.Add((center, radius, color));
        }
    }
}
