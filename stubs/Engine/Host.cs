// The host side of the engine stand-in: scenes, prefabs, the frame loop and fed input (used by example/ and tests/).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Host {
        internal static List<(string name, Action build)> scenes = new();
        internal static string activeName, pendingScene;
        internal static int activeIndex = -1;
        internal static bool building, inited;
        internal static List<(Object o, double due)> pendingDestroy = new();
        static List<(MethodInfo m, RuntimeInitializeLoadType t)> inits;
        public static bool quit { get; internal set; }
        public static bool pointerOverUI;
        public static Vector3 mousePosition;

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static void SetKey(KeyCode k, bool held) => Input.SetKey(k, held);
        public static void SetMouseButton(int b, bool held) => Input.SetMouse(b, held);
        public static IEnumerable<GameObject> Roots() => Transform.roots.ToArray().Select(t => t.go).Where(g => !g.destroyed && !g.isPrefabAsset);
        public static GameObject Prefab(string name) {
            var g = new GameObject(name) { prefabRoot = true };
            Transform.roots.Remove(g.transform);
            return g;
        }

        public static void Reset() {
            foreach (var g in GameObject.all.ToArray()) if (!g.destroyed && !g.isPrefabAsset) Runner.DestroyTree(g.transform.root.gameObject, true);
            Sched.cos.Clear(); Sched.invs.Clear(); pendingDestroy.Clear();
            scenes.Clear(); activeName = pendingScene = null; activeIndex = -1; inited = false;
            Time.t = Time.ut = Time.fixedAccum = 0; Time.frameCount = 0;
            Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            Input.Reset(); mousePosition = Vector3.zero; quit = false; pointerOverUI = false;
            Cursor.visible = true; Cursor.lockState = CursorLockMode.None;
            Application.targetFrameRate = -1; Application.ClearHandlers();
        }

        public static bool LoadScene(string name) {
            int idx = scenes.FindIndex(s => s.name == name);
            if (idx < 0) return false;
            pendingScene = null;
            bool first = !inited; inited = true;
            if (first) RunInits(scenes[idx].build, false);
            foreach (var t in Transform.roots.ToArray())
                if (!t.go.destroyed && !t.go.dontDestroy && !t.go.isPrefabAsset) Runner.DestroyTree(t.go, true);
            activeName = name; activeIndex = idx;
            building = true;
            try { scenes[idx].build(); } catch (Exception e) { Debug.LogException(e); } finally { building = false; }
            Runner.AwakeAll();
            FlushDestroys();
            if (first) RunInits(scenes[idx].build, true);
            return true;
        }

        static void RunInits(Action build, bool after) {
            if (inits == null) {
                inits = new();
                var seen = new HashSet<string>();
                var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Append(build.Method.Module.Assembly));
                while (queue.Count > 0) {
                    var a = queue.Dequeue();
                    var an = a.GetName().Name;
                    if (!seen.Add(an) || an.StartsWith("System") || an.StartsWith("Microsoft") || an.StartsWith("xunit") || an == "netstandard" || an == "mscorlib") continue;
                    var refs = a.GetReferencedAssemblies();
                    foreach (var r in refs) if (!seen.Contains(r.Name)) try { queue.Enqueue(Assembly.Load(r)); } catch { }
                    if (!refs.Any(r => r.Name == "UnityEngine")) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    foreach (var ty in types)
                        foreach (var m in ty.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                            var at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                            if (at != null) inits.Add((m, at.loadType));
                        }
                }
            }
            // Here every RuntimeInitializeOnLoadMethod that is not AfterSceneLoad runs before the
            // first scene is built; Unity runs its other load types at separate, earlier points
            // during startup.
            foreach (var (m, t) in inits)
                if ((t == RuntimeInitializeLoadType.AfterSceneLoad) == after)
                    try { m.Invoke(null, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        public static void Frame() {
            Time.frameCount++;
            // Every frame here is exactly 0.02 seconds of unscaled time, whatever the frame rate
            // setting; Unity measures real frame time.
            Time.ut += 0.02;
            Time.t += 0.02 * Time.timeScale;
            Input.Apply();
            Runner.Broadcast(null);
            Time.fixedAccum += 0.02 * Time.timeScale;
            // At most eight fixed steps run per frame here; Unity instead limits fixed steps by
            // capping frame time at Time.maximumDeltaTime.
            for (int n = 0; Time.fixedAccum >= Time.fixedDeltaTime - 1e-6 && n < 8; n++) {
                Time.fixedAccum -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try {
                    Runner.Broadcast("FixedUpdate");
                    try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Debug.LogException(e); }
                } finally { Time.inFixed = false; }
                Sched.Step(3);
            }
            try { Physics.ProcessMouse(); } catch (Exception e) { Debug.LogException(e); }
            Runner.Broadcast("Update");
            Sched.Step(5);
            Sched.Invokes();
            Runner.Broadcast("LateUpdate");
            Sched.Step(7);
            FlushDestroys();
            if (pendingScene != null) LoadScene(pendingScene);
            Input.EndFrame();
        }
        static void FlushDestroys() {
            var due = pendingDestroy.Where(p => p.due <= Time.t + 1e-6).ToList();
            pendingDestroy.RemoveAll(p => p.due <= Time.t + 1e-6);
            foreach (var (o, _) in due) Object.DestroyNow(o);
        }
        public static void Frames(int n) { for (int i = 0; i < n && !quit; i++) Frame(); }
        public static void Wait(float seconds) {
            if (Time.timeScale > 0) { double end = Time.t + seconds; while (Time.t < end - 1e-6 && !quit) Frame(); }
            else { double end = Time.ut + seconds; while (Time.ut < end - 1e-6 && !quit) Frame(); }
        }
    }
}
