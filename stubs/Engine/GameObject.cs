// Stand-in for the engine's GameObject (components, activity, tags, layers, Find, messages), written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public enum PrimitiveType { Cube }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object {
        internal static List<GameObject> all = new();
        internal List<Component> comps = new();
        internal Transform tr;
        internal bool active = true, prefabRoot, dontDestroy;
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag is a plain string comparison; Unity
        /// throws when a tag that is not defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect) {
            _name = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this; comps.Add(tr);
            all.Add(this); Transform.roots.Add(tr);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy {
            get { for (var t = tr; t != null; t = t._parent) if (!t.go.active) return false; return !destroyed; }
        }
        internal bool isPrefabAsset { get { var t = tr; while (t._parent != null) t = t._parent; return t.go.prefabRoot; } }
        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            Runner.RefreshTree(this);
        }
        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type t) {
            if (typeof(Transform).IsAssignableFrom(t)) {
                if (t == typeof(RectTransform) && !(tr is RectTransform)) tr.BecomeRect();
                return tr;
            }
            foreach (var rc in t.GetCustomAttributes<RequireComponent>(true))
                foreach (var r in rc.types) if (r != null && !r.IsAbstract && GetComponent(r) == null) AddComponent(r);
            // No DisallowMultipleComponent check is made here, so a second copy is always added;
            // Unity refuses to add one to an object that already has it.
            var c = (Component)Create(t);
            c.go = this; comps.Add(c);
            Runner.Refresh(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) { foreach (var c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        internal void Walk(Type t, bool inc, List<Component> r, bool first) {
            if (!inc && !active) return;
            foreach (var c in comps) if (t.IsInstanceOfType(c)) { r.Add(c); if (first) return; }
            foreach (var ch in tr.children) { ch.go.Walk(t, inc, r, first); if (first && r.Count > 0) return; }
        }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) {
            var r = new List<Component>();
            if (includeInactive || activeInHierarchy) Walk(t, includeInactive, r, false);
            return r.ToArray();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component GetComponentInChildren(Type t, bool includeInactive = false) {
            var r = new List<Component>();
            if (includeInactive || activeInHierarchy) Walk(t, includeInactive, r, true);
            return r.FirstOrDefault();
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInParent(Type t, bool includeInactive = false) {
            var r = new List<Component>();
            for (var x = tr; x != null; x = x._parent)
                if (includeInactive || x.go.activeInHierarchy) r.AddRange(x.go.comps.Where(t.IsInstanceOfType));
            return r.ToArray();
        }
        public Component GetComponentInParent(Type t, bool includeInactive = false) => GetComponentsInParent(t, includeInactive).FirstOrDefault();
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            if (!Runner.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("SendMessage: nothing on " + name + " takes " + methodName + ".");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            bool any = false;
            for (var t = tr; t != null; t = t._parent) any |= Runner.Deliver(t.go, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards: nothing above " + name + " takes " + methodName + ".");
        }

        static IEnumerable<GameObject> Live => all.ToArray().Where(g => !g.destroyed && g.activeInHierarchy && !g.isPrefabAsset);
        public static GameObject Find(string name) {
            if (name == null) return null;
            if (name.Contains('/')) {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var r in Transform.roots.ToArray()) {
                    if (r.go.destroyed || r.go.isPrefabAsset || r.name != parts[0]) continue;
                    var t = parts.Length > 1 ? r.Find(parts[1]) : r;
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            return Live.FirstOrDefault(g => g.name == name);
        }

        public static GameObject CreatePrimitive(PrimitiveType type) {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshFilter>().sharedMesh = Mesh.Cube();
            g.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "Default-Material" };
            g.AddComponent<BoxCollider>();
            return g;
        }
    }
}
