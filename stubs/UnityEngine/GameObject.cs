// Stand-in for Unity's GameObject, not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal bool _ActiveSelf = true;
        internal bool _IsPrefab;
        internal SceneData _Scene;
        readonly Transform _Transform;

        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error
        /// otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Engine.SceneForNewObjects)
        {
            Engine.AddRoot(this, _Scene);
        }

        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            _Scene = scene;
            _Transform = new Transform();
            _Transform._GameObject = this;
            _Components.Add(_Transform);
        }

        public Transform transform
        {
            get { return _Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_ActiveSelf || _Destroyed) return false;
                Transform parent = _Transform.parent;
                return parent is null ? !_IsPrefab : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_ActiveSelf == value) return;
            _ActiveSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component._GameObject = this;
            _Components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        /// <summary>
        /// A T that is neither a component type nor an interface just finds nothing here, whereas
        /// Unity throws an ArgumentException.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component component in _Components)
            {
                if (component is T found && !component._Destroyed) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            Collect(found, false);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(found, true, includeInactive);
            return found.ToArray();
        }

        internal void Collect<T>(List<T> found, bool children, bool includeInactive = false)
        {
            foreach (Component component in _Components)
            {
                if (component is T match && !component._Destroyed) found.Add(match);
            }
            if (!children) return;
            foreach (Transform child in _Transform)
            {
                if (includeInactive || child.gameObject.activeInHierarchy) child.gameObject.Collect(found, true, includeInactive);
            }
        }

        /// <summary>
        /// A name containing '/' is compared whole here, while Unity treats it as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.name == name) return go;
            }
            return null;
        }
    }
}
