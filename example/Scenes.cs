using System;
using System.Reflection;
using UnityEngine;

namespace Example {
    // The build list, in index order. Each scene is built by the static Build() of the class Example.<Name>Scene,
    // as the engine's scene file would lay it out: objects, components, field values, prefabs, Inspector wiring.
    public static class Scenes {
        public static readonly string[] names = { "Menu", "Garage", "Battle", "MissionConcluded", "Lobby", "Farm", "Arena", "Building", "SytaLor" };

        public static void Register() {
            Host.Reset();
            foreach (var name in names) {
                var build = Type.GetType("Example." + name + "Scene")?.GetMethod("Build", BindingFlags.Public | BindingFlags.Static);
                Host.RegisterScene(name, build != null ? () => build.Invoke(null, null) : () => Debug.LogError("scene " + name + " is not built yet"));
            }
        }
    }
}
