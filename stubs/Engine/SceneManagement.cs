// Stand-in for the engine's SceneManager and Scene (scenes registered by the host in build order), written from the callers in src/.
using System.Linq;

namespace UnityEngine.SceneManagement {
    public struct Scene {
        internal string n; internal int i;
        public string name => n;
        public int buildIndex => n == null ? -1 : i;
    }
    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { n = Host.activeName, i = Host.activeIndex };
        public static void LoadScene(int sceneBuildIndex) {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Count) Debug.LogError("No scene at index " + sceneBuildIndex + ".");
            else Host.pendingScene = Host.scenes[sceneBuildIndex].name;
        }
        public static void LoadScene(string sceneName) {
            if (!Host.scenes.Any(s => s.name == sceneName)) Debug.LogError("No scene named '" + sceneName + "'.");
            else Host.pendingScene = sceneName;
        }
    }
}
