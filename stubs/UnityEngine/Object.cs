// Stand-in for Unity's Object, not the engine: destroyed objects compare equal to null, Instantiate copies serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _Destroyed;
        string _Name;

        public virtual string name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.DestroyAtEndOfFrame(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Instantiate(original, parent, true, position, rotation);
        }

        static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only game objects and components can be cloned here; Unity can also instantiate
            // assets such as a Mesh or a Material.
            if (source == null) throw new ArgumentException("Only game objects and components can be instantiated");

            var map = new Dictionary<object, object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopySerializedFields(pair.Key, pair.Value, map);
            }

            if (parent != null) clone.transform.SetParent(parent, false);
            else Engine.AddRoot(clone, Engine.SceneForNewObjects);
            if (placed)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            Engine.Refresh(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name, null);
            clone._ActiveSelf = source._ActiveSelf;
            clone.layer = source.layer;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component component in source._Components)
            {
                if (component is Transform || component._Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy._GameObject = clone;
                clone._Components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, map).transform.SetParentInternal(clone.transform);
            }
            return clone;
        }

        /// <summary>
        /// Copies what Unity serializes: public or [SerializeField] fields of serializable types.
        /// References into the copied hierarchy point at the copies.
        /// </summary>
        static void CopySerializedFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(field.FieldType)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value != null && map.TryGetValue(value, out mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            // A list is copied shallowly, so any elements that refer to objects in the copied
            // hierarchy still point at the originals, whereas Unity remaps them to the copies as
            // it does for arrays.
            if (value is IList && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
            // An instance of a [Serializable] class is passed through as is, so the copy and the
            // original share it, whereas Unity gives the copy its own deserialized instance.
            return value;
        }

        static bool IsSerializable(Type type)
        {
            // Any struct counts as serializable here, whereas Unity skips custom structs that lack
            // [Serializable].
            if (type.IsPrimitive || type.IsEnum || type.IsValueType || type == typeof(string) || type.IsArray) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return true;
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.");
        }
    }
}
