// Stand-in for Unity's Component and Behaviour, not the engine.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _GameObject;
        internal bool _Awoken;

        public GameObject gameObject
        {
            get { return _GameObject; }
        }

        public Transform transform
        {
            get { return _GameObject.transform; }
        }

        public override string name
        {
            get { return _GameObject.name; }
            set { _GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return _GameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _GameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool _Enabled = true;
        internal bool _OnEnableCalled;

        public bool enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled == value) return;
                _Enabled = value;
                Engine.Refresh(_GameObject);
            }
        }
    }
}
