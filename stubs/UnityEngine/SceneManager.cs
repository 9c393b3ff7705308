// Stand-in for Unity's SceneManagement, not the engine: scenes are built by code registered with Engine.RegisterScene.
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// AsyncOperation here has only isDone; Unity's also has progress, allowSceneActivation and a
    /// completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly SceneData _Data;

        internal Scene(SceneData data)
        {
            _Data = data;
        }

        public string name
        {
            get { return _Data?.Name; }
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.QueueLoad(sceneName, true);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.QueueLoad(sceneName, mode == LoadSceneMode.Single);
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            return Engine.QueueUnload(scene._Data);
        }

        public static Scene GetActiveScene()
        {
            return Engine.ActiveScene;
        }

        public static int sceneCount
        {
            get { return Engine.LoadedScenes.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(Engine.LoadedScenes[index]);
        }
    }
}
