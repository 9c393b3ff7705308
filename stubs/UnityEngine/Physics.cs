// Stand-in for Unity's colliders and Physics.Raycast, not the engine: rays are tested against sphere and box colliders only.
namespace UnityEngine
{
    /// <summary>
    /// Rays hit only sphere and box colliders. The base Collider, and so CharacterController, never
    /// reports a hit, whereas in Unity a ray does hit a character controller's capsule.
    /// </summary>
    public class Collider : Component
    {
        [field: SerializeField]
        public bool enabled { get; set; } = true;

        /// <summary>Distance along the ray to the first hit, or a negative number.</summary>
        internal virtual float Intersect(Vector3 origin, Vector3 direction, out Vector3 normal)
        {
            normal = Vector3.zero;
            return -1f;
        }
    }

    public sealed class SphereCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public float radius { get; set; } = 0.5f;

        internal override float Intersect(Vector3 origin, Vector3 direction, out Vector3 normal)
        {
            Vector3 scale = transform.lossyScale;
            float worldRadius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            Vector3 sphere = transform.TransformPoint(center);
            Vector3 offset = origin - sphere;
            float b = Vector3.Dot(offset, direction);
            float c = offset.sqrMagnitude - worldRadius * worldRadius;
            float discriminant = b * b - c;
            normal = Vector3.zero;
            if (c <= 0f || discriminant < 0f) return -1f;
            float distance = -b - Mathf.Sqrt(discriminant);
            if (distance < 0f) return -1f;
            normal = (origin + direction * distance - sphere).normalized;
            return distance;
        }
    }

    public sealed class BoxCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public Vector3 size { get; set; } = Vector3.one;

        internal override float Intersect(Vector3 origin, Vector3 direction, out Vector3 normal)
        {
            Vector3 localOrigin = transform.InverseTransformPoint(origin) - center;
            Vector3 localEnd = transform.InverseTransformPoint(origin + direction) - center;
            Vector3 localDirection = localEnd - localOrigin;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int enterAxis = -1;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float half = size[axis] / 2f, start = localOrigin[axis], step = localDirection[axis];
                if (Mathf.Abs(step) < 1e-8f)
                {
                    if (start < -half || start > half) return -1f;
                    continue;
                }
                float t1 = (-half - start) / step, t2 = (half - start) / step;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterAxis = axis;
                }
                exit = Mathf.Min(exit, t2);
            }
            if (enterAxis < 0 || enter > exit || enter < 0f) return -1f;
            Vector3 localNormal = Vector3.zero;
            localNormal[enterAxis] = localDirection[enterAxis] > 0f ? -1f : 1f;
            normal = transform.TransformDirection(localNormal);
            return enter;
        }
    }

    public sealed class CharacterController : Collider
    {
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The default mask here takes every layer, Ignore Raycast included, while Unity's default
        /// leaves that layer out; there are no triggers to filter either.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~0)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float nearest = maxDistance;
            foreach (GameObject go in Engine.LiveObjects())
            {
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    if (!collider.enabled || (layerMask & (1 << go.layer)) == 0) continue;
                    Vector3 normal;
                    float distance = collider.Intersect(origin, direction, out normal);
                    if (distance < 0f || distance >= nearest) continue;
                    nearest = distance;
                    hitInfo = new RaycastHit { point = origin + direction * distance, normal = normal, distance = distance, collider = collider };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
