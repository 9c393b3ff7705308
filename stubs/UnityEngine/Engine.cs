// Stand-in for Unity's player loop, not the engine: the host (the start or a test) runs frames,
// holds keys, registers scenes with the code that builds them and makes prefabs through this class.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal readonly string Name;
        internal readonly List<GameObject> Roots = new List<GameObject>();
        internal bool Loaded;

        internal SceneData(string name)
        {
            Name = name;
        }
    }

    public static class Engine
    {
        static readonly Dictionary<string, Action> _Builders = new Dictionary<string, Action>();
        static readonly List<SceneData> _Scenes = new List<SceneData>();
        static readonly List<Action> _SceneOperations = new List<Action>();
        static readonly List<Object> _PendingDestroy = new List<Object>();
        static readonly List<Coroutine> _Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> _Messages = new Dictionary<(Type, string), MethodInfo>();
        static SceneData _Active;
        static SceneData _Building;

        static Engine()
        {
            Reset();
        }

        /// <summary>Registers the code that builds a scene's objects under the scene's name.</summary>
        public static void RegisterScene(string name, Action build)
        {
            _Builders[name] = build;
        }

        /// <summary>A game object in no scene that gets no messages; its instances do.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, null) { _IsPrefab = true };
        }

        public static void Hold(KeyCode key)
        {
            Input._Held.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input._Held.Remove(key);
        }

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, then scene loads and destroys.</summary>
        public static void Step(float deltaTime)
        {
            // Time advances by exactly the deltaTime the host passes, with no cap like Unity's
            // Time.maximumDeltaTime. Unlike Unity's loop, a step sends no FixedUpdate and runs no
            // physics or rendering.
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            Input.NextFrame();
            RunSceneOperations();

            foreach (AudioSource source in Live<AudioSource>()) source.Advance(deltaTime);

            List<MonoBehaviour> starting;
            while ((starting = Live<MonoBehaviour>().FindAll(b => !b._Started)).Count > 0)
            {
                foreach (MonoBehaviour behaviour in starting)
                {
                    if (behaviour._Started || !behaviour._OnEnableCalled) continue;
                    behaviour._Started = true;
                    Send(behaviour, "Start");
                }
            }
            SendToLive("Update");

            foreach (Coroutine coroutine in _Coroutines.ToArray())
            {
                if (coroutine.Finished || coroutine._Owner._Destroyed || !coroutine._Owner.gameObject.activeInHierarchy)
                {
                    _Coroutines.Remove(coroutine);
                }
                else if (coroutine.Ready)
                {
                    coroutine.MoveNext();
                    if (coroutine.Finished) _Coroutines.Remove(coroutine);
                }
            }

            SendToLive("LateUpdate");
            // Scene loads and unloads queued by this frame's scripts are carried out here, before
            // the frame ends, whereas Unity's LoadScene and LoadSceneAsync finish in a later
            // frame.
            RunSceneOperations();
            while (_PendingDestroy.Count > 0)
            {
                Object[] pending = _PendingDestroy.ToArray();
                _PendingDestroy.Clear();
                foreach (Object obj in pending) DestroyNow(obj);
            }
        }

        /// <summary>Calls OnDrawGizmos as the editor's scene view would.</summary>
        public static void DrawGizmos()
        {
            SendToLive("OnDrawGizmos");
        }

        /// <summary>Destroys every scene and object and starts again with one empty scene at time zero.</summary>
        public static void Reset()
        {
            foreach (SceneData scene in _Scenes.ToArray()) Unload(scene);
            _Scenes.Clear();
            _Builders.Clear();
            _SceneOperations.Clear();
            _PendingDestroy.Clear();
            _Coroutines.Clear();
            Time.frameCount = 0;
            Time.deltaTime = Time.time = Time.timeSinceLevelLoad = 0f;
            Input._Held.Clear();
            Input.NextFrame();
            Application.isEditor = false;
            Application.QuitCalled = false;
            _Active = new SceneData("") { Loaded = true };
            _Scenes.Add(_Active);
        }

        internal static SceneData SceneForNewObjects
        {
            get { return _Building ?? _Active; }
        }

        internal static Scene ActiveScene
        {
            get { return new Scene(_Active); }
        }

        internal static List<SceneData> LoadedScenes
        {
            get { return _Scenes.FindAll(scene => scene.Loaded); }
        }

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            go._Scene = scene;
            if (scene != null) scene.Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (go._Scene != null) go._Scene.Roots.Remove(go);
            go._Scene = null;
        }

        internal static SceneData SceneOf(GameObject go)
        {
            return go.transform.root.gameObject._Scene;
        }

        static bool IsLive(GameObject go)
        {
            SceneData scene = SceneOf(go);
            return go.activeInHierarchy && scene != null && scene.Loaded;
        }

        internal static List<GameObject> LiveObjects()
        {
            var found = new List<GameObject>();
            foreach (SceneData scene in _Scenes.ToArray())
            {
                if (!scene.Loaded) continue;
                foreach (GameObject root in scene.Roots.ToArray()) AddLive(root, found);
            }
            return found;
        }

        static void AddLive(GameObject go, List<GameObject> found)
        {
            if (!go.activeInHierarchy) return;
            found.Add(go);
            foreach (Transform child in go.transform) AddLive(child.gameObject, found);
        }

        internal static List<T> Live<T>() where T : Behaviour
        {
            var found = new List<T>();
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component component in go._Components)
                {
                    if (component is T behaviour && behaviour._OnEnableCalled) found.Add(behaviour);
                }
            }
            return found;
        }

        static void SendToLive(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                if (behaviour._OnEnableCalled && !behaviour._Destroyed) Send(behaviour, message);
            }
        }

        /// <summary>
        /// Brings a game object's components up to date with its activity: Awake, then OnEnable,
        /// component by component, or OnDisable; then its children.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (ReferenceEquals(go, null) || go._Destroyed) return;
            foreach (Component component in go._Components.ToArray())
            {
                if (component._Destroyed) continue;
                if (!component._Awoken && IsLive(go))
                {
                    component._Awoken = true;
                    Send(component, "Awake");
                }
                if (component is Behaviour behaviour)
                {
                    bool on = behaviour.enabled && !behaviour._Destroyed && IsLive(go);
                    if (on && !behaviour._OnEnableCalled)
                    {
                        behaviour._OnEnableCalled = true;
                        Send(behaviour, "OnEnable");
                    }
                    else if (!on && behaviour._OnEnableCalled)
                    {
                        behaviour._OnEnableCalled = false;
                        Send(behaviour, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform) Refresh(child.gameObject);
        }

        static void Send(Component component, string message)
        {
            if (!(component is MonoBehaviour)) return;
            MethodInfo method;
            var key = (component.GetType(), message);
            if (!_Messages.TryGetValue(key, out method))
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _Messages[key] = method;
            }
            if (method == null) return;
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body here, while Unity runs such a Start as a coroutine.
                method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void AddCoroutine(Coroutine coroutine)
        {
            _Coroutines.Add(coroutine);
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            _PendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj._Destroyed || obj is Transform) return;
            var components = new List<Component>();
            if (obj is GameObject go) go.Collect(components, true, true);
            else components.Add((Component)obj);

            foreach (Component component in components)
            {
                if (component is Behaviour behaviour && behaviour._OnEnableCalled)
                {
                    behaviour._OnEnableCalled = false;
                    Send(behaviour, "OnDisable");
                }
            }
            foreach (Component component in components)
            {
                if (component._Awoken) Send(component, "OnDestroy");
            }
            foreach (Component component in components)
            {
                component._Destroyed = true;
                if (obj is GameObject) component.gameObject._Destroyed = true;
            }
            obj._Destroyed = true;
            if (obj is Component single) single.gameObject._Components.Remove(single);
            else if (((GameObject)obj).transform.parent is not null) ((GameObject)obj).transform.SetParentInternal(null);
            else RemoveRoot((GameObject)obj);
        }

        internal static AsyncOperation QueueLoad(string name, bool single)
        {
            if (!_Builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            var operation = new AsyncOperation();
            _SceneOperations.Add(() =>
            {
                Load(name, single);
                operation.isDone = true;
            });
            return operation;
        }

        /// <summary>
        /// Any scene can be unloaded here, even the last, which leaves no active scene; Unity
        /// refuses to unload the last loaded scene and returns null.
        /// </summary>
        internal static AsyncOperation QueueUnload(SceneData scene)
        {
            var operation = new AsyncOperation();
            _SceneOperations.Add(() =>
            {
                Unload(scene);
                operation.isDone = true;
            });
            return operation;
        }

        static void RunSceneOperations()
        {
            while (_SceneOperations.Count > 0)
            {
                Action operation = _SceneOperations[0];
                _SceneOperations.RemoveAt(0);
                operation();
            }
        }

        static void Load(string name, bool single)
        {
            if (single)
            {
                foreach (SceneData old in _Scenes.ToArray()) Unload(old);
                Time.timeSinceLevelLoad = 0f;
            }
            var scene = new SceneData(name);
            _Scenes.Add(scene);
            if (single || _Active == null) _Active = scene;
            SceneData building = _Building;
            _Building = scene;
            try
            {
                _Builders[name]();
            }
            finally
            {
                _Building = building;
            }
            scene.Loaded = true;
            foreach (GameObject root in scene.Roots.ToArray()) Refresh(root);
        }

        static void Unload(SceneData scene)
        {
            if (!_Scenes.Contains(scene)) return;
            foreach (GameObject root in scene.Roots.ToArray()) DestroyNow(root);
            scene.Loaded = false;
            _Scenes.Remove(scene);
            if (_Active == scene) _Active = _Scenes.Count > 0 ? _Scenes[0] : null;
        }
    }
}
