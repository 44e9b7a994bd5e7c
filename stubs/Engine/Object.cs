// Stand-in for the engine's Object (destroyed equals null, Instantiate, Destroy, Find) and its message dispatch, written from the callers in src/.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        internal string _name;
        static int nextId;
        [NonSerialized] int id = ++nextId;
        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object o) => o is Object b ? this == b : o is null && destroyed;
        public static bool operator ==(Object a, Object b) {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (obj) Host.pendingDestroy.Add((obj, Time.t + t)); }
        public static void DontDestroyOnLoad(Object target) {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            // For a child object this stub flags the root of its hierarchy, unlike Unity, which
            // accepts only root objects and otherwise just logs a warning.
            if (g) g.transform.root.gameObject.dontDestroy = true;
        }
        internal static void DestroyNow(Object o) {
            if (!o) return;
            if (o is GameObject g) Runner.DestroyTree(g, true);
            else if (o is Transform) Debug.LogError("Destroy: destroy the GameObject, not its Transform.");
            else if (o is Component c) Runner.DestroyComponent(c);
            else o.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T)).Cast<T>().ToArray();
        static IEnumerable<Object> Found(Type t) {
            foreach (var g in GameObject.all.ToArray()) {
                if (g.destroyed || g.isPrefabAsset || !g.activeInHierarchy) continue;
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.comps) if (t.IsInstanceOfType(c) && !c.destroyed && Runner.Enabled(c)) yield return c;
            }
        }

        // Instantiate: copy a tree (or a lone object), with serialized fields and references remapped into the copy.
        static Object Clone(Object o, Transform parent, bool stays, Vector3? pos, Quaternion? rot) {
            if (!o) throw new ArgumentException("Instantiate: the original is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Func<object, object> remap = x => x != null && map.TryGetValue(x, out var n) ? n : x;
            var src = o as GameObject ?? (o as Component)?.gameObject;
            if (src == null) {
                var copy = (Object)Create(o.GetType());
                map[o] = copy;
                CopyFields(o, copy, remap, map);
                copy._name = o.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component a, Component b)>();
            var made = new List<GameObject>();
            var root = CopyTree(src, null, map, pairs, made);
            foreach (var (a, b) in pairs) {
                if (a is Transform ta) ((Transform)b).CopyLocal(ta);
                if (a is Behaviour ba) ((Behaviour)b)._enabled = ba._enabled;
                CopyFields(a, b, remap, map);
            }
            var rt = root.transform; var st = src.transform;
            root._name = src.name + "(Clone)";
            if (parent is null || parent.destroyed) { rt.lp = st.position; rt.lr = st.rotation; }
            else rt.SetParent(parent, stays);
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;
            foreach (var g in made) foreach (var c in g.comps.ToArray()) Runner.Refresh(c);
            return (Object)map[o];
        }
        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> made) {
            var g = new GameObject(s.name, s.transform is RectTransform) { tag = s.tag, layer = s.layer, isStatic = s.isStatic, active = s.active };
            made.Add(g);
            map[s] = g; map[s.transform] = g.transform; pairs.Add((s.transform, g.transform));
            foreach (var c in s.comps.Skip(1)) {
                if (c.destroyed) continue;
                var n = (Component)Create(c.GetType());
                n.go = g; g.comps.Add(n); map[c] = n; pairs.Add((c, n));
            }
            if (parent != null) { Transform.roots.Remove(g.transform); g.transform._parent = parent; parent.children.Add(g.transform); }
            foreach (var ch in s.transform.children.ToArray()) CopyTree(ch.gameObject, g.transform, map, pairs, made);
            return g;
        }
        internal static object Create(Type t) {
            try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
        static bool Stop(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(object) || t == typeof(ValueType);
        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly;
        static void CopyFields(object s, object d, Func<object, object> remap, Dictionary<object, object> map) {
            for (var t = s.GetType(); t != null && !Stop(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || f.IsLiteral) continue;
                    bool eng = EngineType(t);
                    if (!eng && ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serializable(f.FieldType))) continue;
                    f.SetValue(d, CopyValue(f.GetValue(s), remap, map, eng));
                }
        }
        static bool Serializable(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(IEnumerator).IsAssignableFrom(t) || typeof(YieldInstruction).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            if (EngineType(t)) return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System") && !t.IsAbstract;
        }
        static object CopyValue(object v, Func<object, object> remap, Dictionary<object, object> map, bool eng) {
            if (v == null || v is string || v is Type) return v;
            if (v is Object) return remap(v);
            var t = v.GetType();
            // A [Serializable] struct is copied whole here, including its private and
            // [NonSerialized] fields. Unity copies only the serialized fields, so the clone gets
            // default values in the others.
            if (t.IsValueType) return v;
            // In this stub, a plain serializable object reached through two fields is copied once
            // and then shared, and a null field stays null. Unity serializes each reference on its
            // own, so it makes separate copies and turns a null into a new instance.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a) {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), remap, map, eng), i);
                return na;
            }
            if (v is IList l && t.IsGenericType) {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var x in l) nl.Add(CopyValue(x, remap, map, eng));
                return nl;
            }
            var cf = t.GetMethod("CloneFor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Func<object, object>) }, null);
            // Any reference value with a CloneFor(Func<object, object>) method is copied by
            // calling that method. Unity has no such hook and copies serialized fields only.
            if (cf != null) return map[v] = cf.Invoke(v, new object[] { remap });
            if (EngineType(t) || (!(t.Namespace ?? "").StartsWith("System") && (t.Attributes & TypeAttributes.Serializable) != 0 && !eng)) {
                var n = Create(t);
                map[v] = n;
                CopyFields(v, n, remap, map);
                return n;
            }
            return v;
        }
    }

    // Messages by name, the Awake/OnEnable/OnDisable bookkeeping and destruction.
    internal static class Runner {
        static readonly Dictionary<(Type, string), (MethodInfo m0, MethodInfo m1)> cache = new();
        static (MethodInfo m0, MethodInfo m1) Find(Type t, string name) {
            if (cache.TryGetValue((t, name), out var r)) return r;
            for (var x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (var m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && r.m0 == null) r.m0 = m;
                    if (n == 1 && r.m1 == null) r.m1 = m;
                }
            return cache[(t, name)] = r;
        }
        internal static bool Send(object target, string msg) => Call(target, Find(target.GetType(), msg).m0, null);
        internal static bool SendArg(object target, string msg, object arg) {
            var (m0, m1) = Find(target.GetType(), msg);
            return m1 != null ? Call(target, m1, new[] { arg }) : Call(target, m0, null);
        }
        static bool Call(object target, MethodInfo m, object[] args) {
            if (m == null) return false;
            try {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            } catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); } catch (ArgumentException ex) { Debug.LogException(ex); }
            return true;
        }
        internal static bool Enabled(Component c) => !(c is Behaviour b) || b._enabled;
        internal static void Refresh(Component c) {
            var g = c.go;
            if (c.destroyed || g == null || g.destroyed) return;
            bool act = g.activeInHierarchy && !g.isPrefabAsset;
            if (act && !c.awoken) {
                if (Host.building) return;
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed) return;
                act = g.activeInHierarchy && !g.isPrefabAsset;
            }
            bool want = act && c.awoken && Enabled(c);
            if (want != c.on) { c.on = want; Send(c, want ? "OnEnable" : "OnDisable"); }
            if (!act && c is MonoBehaviour mb) Sched.StopAll(mb);
        }
        internal static void RefreshTree(GameObject g) {
            foreach (var c in g.comps.ToArray()) Refresh(c);
            foreach (var t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
        }
        internal static void AwakeAll() {
            foreach (var g in GameObject.all.ToArray()) foreach (var c in g.comps.ToArray()) Refresh(c);
        }
        static void Collect(GameObject g, List<Component> r) {
            if (!g.active || g.destroyed) return;
            r.AddRange(g.comps);
            foreach (var t in g.transform.children) Collect(t.gameObject, r);
        }
        // Update-like message to every enabled component of active scene objects, Start first where due.
        internal static void Broadcast(string msg) {
            var list = new List<Component>();
            foreach (var t in Transform.roots.ToArray()) if (!t.go.isPrefabAsset) Collect(t.go, list);
            foreach (var c in list) {
                if (!c.on || c.destroyed) continue;
                if (!c.started) { c.started = true; Send(c, "Start"); if (!c.on || c.destroyed) continue; }
                if (msg != null) Send(c, msg);
            }
        }
        internal static bool Deliver(GameObject g, string msg, object arg) {
            bool any = false;
            foreach (var c in g.comps.ToArray()) if (c.on && !c.destroyed) any |= SendArg(c, msg, arg);
            return any;
        }
        internal static void DestroyTree(GameObject g, bool messages) {
            if (g.destroyed) return;
            var list = new List<GameObject>();
            void Walk(GameObject x) { list.Add(x); foreach (var t in x.transform.children) Walk(t.gameObject); }
            Walk(g);
            if (messages) {
                foreach (var x in list) foreach (var c in x.comps.ToArray()) if (c.on && !c.destroyed) { c.on = false; Send(c, "OnDisable"); }
                foreach (var x in list) foreach (var c in x.comps.ToArray()) if (c.awoken && !c.destroyed) { c.awoken = false; Send(c, "OnDestroy"); }
            }
            foreach (var x in list) {
                foreach (var c in x.comps) { c.destroyed = true; c.on = false; if (c is MonoBehaviour mb) Sched.Kill(mb); }
                x.destroyed = true;
            }
            var p = g.transform._parent;
            if (p != null) p.children.Remove(g.transform);
            GameObject.all.RemoveAll(x => x.destroyed);
            Transform.roots.RemoveAll(t => t.go.destroyed);
        }
        internal static void DestroyComponent(Component c) {
            if (c.on) { c.on = false; Send(c, "OnDisable"); }
            if (c.awoken) { c.awoken = false; Send(c, "OnDestroy"); }
            c.destroyed = true;
            c.go?.comps.Remove(c);
            if (c is MonoBehaviour mb) Sched.Kill(mb);
        }
    }
}
