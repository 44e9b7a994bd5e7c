// Stand-in for the engine's SceneManager and Scene (scenes registered by the host in build order), written from the callers in src/.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }
    public struct Scene {
        internal string n; internal int i;
        public string name => n;
        public int buildIndex => n == null ? -1 : i;
        public bool isLoaded => n != null && n == Host.activeName;
        public bool IsValid() => n != null;
        public int rootCount => Host.Roots().Count();
        public GameObject[] GetRootGameObjects() => Host.Roots().ToArray();
    }
    public static class SceneManager {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void ClearHandlers() => sceneLoaded = null;
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        public static int sceneCountInBuildSettings => Host.scenes.Count;
        public static Scene GetActiveScene() => new Scene { n = Host.activeName, i = Host.activeIndex };
        public static Scene GetSceneByBuildIndex(int i) => i >= 0 && i < Host.scenes.Count ? new Scene { n = Host.scenes[i].name, i = i } : default;
        public static void LoadScene(int sceneBuildIndex) {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Count) Debug.LogError("Cannot load scene: Invalid scene index " + sceneBuildIndex);
            else Host.pendingScene = Host.scenes[sceneBuildIndex].name;
        }
        public static void LoadScene(string sceneName) {
            if (!Host.scenes.Any(s => s.name == sceneName)) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else Host.pendingScene = sceneName;
        }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);
    }
}
