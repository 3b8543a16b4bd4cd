// Stand-in for Unity: scenes. A load takes effect at the end of the frame; sceneLoaded is where the host builds the scene.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;

        public static Scene GetActiveScene() => new Scene(Engine.Active.name);

        public static void LoadScene(string sceneName) => Engine.pendingLoad = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingLoad = sceneName;
            return Engine.pendingOperation = new AsyncOperation();
        }
    }
}
