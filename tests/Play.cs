using System.IO;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    // Starts a scene as the host does and drives it with the host's own commands.
    public static class Play {
        public static void Start(string scene, bool clearPrefs = true) {
            if (clearPrefs) PlayerPrefs.DeleteAll();
            Scenes.Register();
            Assert.True(Host.LoadScene(scene));
        }

        // Runs host command lines; returns what they printed.
        public static string Run(params string[] lines) {
            var output = new StringWriter();
            foreach (var line in lines) Commands.Run(line, output);
            return output.ToString();
        }

        public static GameObject Find(string path) => Commands.FindPath(path);

        public static T Get<T>(string path) where T : Component => Commands.FindPath(path).GetComponent<T>();
    }
}
