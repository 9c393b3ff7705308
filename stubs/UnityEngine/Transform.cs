// Stand-in for Unity's Transform, not the engine: a hierarchy with local and world poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform _Parent;
        readonly List<Transform> _Children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return _Parent is null ? this : _Parent.root; }
        }

        public int childCount
        {
            get { return _Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _Children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return _Children.ToArray().GetEnumerator();
        }

        /// <summary>
        /// Multiplies scales per axis up the parent chain and ignores rotation, whereas Unity
        /// derives lossyScale from the full world matrix, so the two differ under rotated, unevenly
        /// scaled parents.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (_Parent is null) return localScale;
                Vector3 scale = _Parent.lossyScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }

        public Vector3 position
        {
            get { return _Parent is null ? localPosition : _Parent.TransformPoint(localPosition); }
            set { localPosition = _Parent is null ? value : _Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _Parent is null ? localRotation : _Parent.rotation * localRotation; }
            set { localRotation = _Parent is null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>
        /// Scales by lossyScale, then rotates and offsets, so under rotated, unevenly scaled
        /// parents the result differs from Unity's matrix transform, which can also shear.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scale = lossyScale;
            return position + rotation * new Vector3(point.x * scale.x, point.y * scale.y, point.z * scale.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 scale = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(newParent, _Parent)) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            SceneData scene = Engine.SceneOf(gameObject);

            if (_Parent is null) Engine.RemoveRoot(gameObject);
            SetParentInternal(newParent);
            if (newParent is null) Engine.AddRoot(gameObject, scene);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent is null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            Engine.Refresh(gameObject);
        }

        internal void SetParentInternal(Transform newParent)
        {
            if (_Parent is not null) _Parent._Children.Remove(this);
            _Parent = newParent;
            if (newParent is not null) newParent._Children.Add(this);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, worldUp);
        }
    }
}
