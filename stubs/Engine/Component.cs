// Stand-in for the engine's Component, Behaviour, MonoBehaviour (coroutines, Invoke), yield instructions and ScriptableObject, written from the callers in src/.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject go;
        internal bool awoken, on, started;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>(false);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component {
        internal bool _enabled = true;
        public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Runner.Refresh(this); } }
        public bool isActiveAndEnabled => on;
    }

    public class MonoBehaviour : Behaviour {
        public static void print(object message) => Debug.Log(message);
        public Coroutine StartCoroutine(IEnumerator routine) => Sched.Start(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Sched.StopAll(this);
        public void Invoke(string methodName, float time) => Sched.invs.Add(new Sched.Inv { mb = this, name = methodName, due = Time.t + time, rate = -1 });
        /// <summary>
        /// Here a repeatRate of zero or less makes this run once, like Invoke; Unity instead throws
        /// an exception when the repeat rate is not above a tiny positive bound.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Sched.invs.Add(new Sched.Inv { mb = this, name = methodName, due = Time.t + time, rate = repeatRate });
        public void CancelInvoke(string methodName) { foreach (var i in Sched.invs) if (i.mb == this && i.name == methodName) i.dead = true; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new();
        internal int kind, frame;
        internal double due;
        internal Coroutine waitFor;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) {
            var s = (ScriptableObject)Create(type);
            s._name = "";
            Runner.Send(s, "Awake"); Runner.Send(s, "OnEnable");
            return s;
        }
    }

    // Coroutine and Invoke scheduling. Kinds: 0 next frame, 1 seconds, 2 end of frame, 3 fixed update, 4 another coroutine.
    internal static class Sched {
        internal class Inv { public MonoBehaviour mb; public string name; public double due; public float rate; public bool dead; }
        internal static List<Coroutine> cos = new();
        internal static List<Inv> invs = new();
        internal static Coroutine Start(MonoBehaviour mb, IEnumerator e) {
            if (e == null) throw new NullReferenceException("StartCoroutine: no routine.");
            if (!mb.go.activeInHierarchy || mb.go.isPrefabAsset || mb.destroyed) {
                Debug.LogError("No coroutine on the inactive object '" + mb.name + "'.");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(e);
            cos.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c) {
            while (!c.done) {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                var y = top.Current;
                if (y is IEnumerator ie) { c.stack.Push(ie); continue; }
                c.frame = Time.frameCount + 1;
                switch (y) {
                    case WaitForSeconds w: c.kind = 1; c.due = Time.t + w.seconds; break;
                    case WaitForEndOfFrame: c.kind = 2; break;
                    case WaitForFixedUpdate: c.kind = 3; break;
                    case Coroutine o: c.kind = 4; c.waitFor = o; break;
                    default: c.kind = 0; break;
                }
                return;
            }
        }
        // phase: 3 after physics, 5 after Update, 7 end of frame
        internal static void Step(int phase) {
            foreach (var c in cos.ToArray()) {
                if (c.done) continue;
                if (!c.owner) { c.done = true; continue; }
                bool go = phase == 3 ? c.kind == 3 : phase == 7 ? c.kind == 2 :
                    c.kind == 0 && Time.frameCount >= c.frame || c.kind == 1 && Time.frameCount >= c.frame && Time.t >= c.due - 1e-5
                    || c.kind == 4 && (c.waitFor == null || c.waitFor.done);
                if (go) Advance(c);
            }
            cos.RemoveAll(c => c.done);
        }
        internal static void Invokes() {
            foreach (var i in invs.ToArray()) {
                if (i.dead) continue;
                if (!i.mb) { i.dead = true; continue; }
                if (Time.t < i.due - 1e-5) continue;
                if (i.rate > 0) i.due += i.rate; else i.dead = true;
                if (!Runner.Send(i.mb, i.name)) Debug.LogError("Invoke: " + i.mb.GetType().Name + " has no method " + i.name + ".");
            }
            invs.RemoveAll(i => i.dead);
        }
        internal static void StopAll(MonoBehaviour mb) { foreach (var c in cos) if (c.owner == mb) c.done = true; }
        internal static void Kill(MonoBehaviour mb) { StopAll(mb); foreach (var i in invs) if (i.mb == mb) i.dead = true; }
    }
}
