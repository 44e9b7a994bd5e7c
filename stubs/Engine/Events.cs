// Stand-in for the engine's UnityEvent and UnityAction (UnityEngine.Events), written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase {
        // Listeners wired while a scene is built, before any scene, or onto a prefab asset are the "persistent"
        // (Inspector) ones that Instantiate copies; those added at run time (Awake, Start...) are not.
        internal List<Delegate> persistent = new List<Delegate>();
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();
        protected void Add(Delegate d) {
            if (d == null) return;
            var g = d.Target as GameObject ?? (d.Target as Component)?.gameObject;
            (Host.building || Host.activeName == null || (g != null && g.isPrefabAsset) ? persistent : runtime).Add(d);
        }
        protected void Remove(Delegate d) { persistent.Remove(d); runtime.Remove(d); }
        protected Delegate[] Calls() => persistent.Concat(runtime).ToArray();
        internal UnityEventBase CloneFor(Func<object, object> remap) {
            var c = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in persistent)
                c.persistent.Add(d.Target is Object o && !ReferenceEquals(remap(o), o) ? Delegate.CreateDelegate(d.GetType(), remap(o), d.Method) : d);
            return c;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in Calls()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) {
            foreach (var d in Calls()) if (d is UnityAction<T0> a) a(arg0); else ((UnityAction)d)();
        }
    }
}
