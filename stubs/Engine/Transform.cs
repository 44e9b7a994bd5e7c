// Stand-in for the engine's Transform and RectTransform (hierarchy and transform math), written from the callers in src/.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable {
        internal static List<Transform> roots = new();
        internal Transform _parent;
        internal List<Transform> children = new();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        internal void CopyLocal(Transform s) { lp = s.lp; lr = s.lr; ls = s.ls; }
        internal void BecomeRect() {
            var r = new RectTransform { go = go, _parent = _parent, children = children };
            r.CopyLocal(this);
            var sib = _parent != null ? _parent.children : roots;
            int i = sib.IndexOf(this); if (i >= 0) sib[i] = r;
            foreach (var c in children) c._parent = r;
            go.comps[0] = r; go.tr = r; destroyed = true;
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Matrix4x4 localToWorldMatrix => _parent == null ? Matrix4x4.TRS(lp, lr, ls) : _parent.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);

        static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);
        public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return _parent == null ? v : _parent.TransformPoint(v); }
        public Vector3 InverseTransformPoint(Vector3 p) {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (p - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t._parent) if (t == p) return true; return false; }
        public Transform Find(string n) {
            var t = this;
            foreach (var part in n.Split('/')) {
                Transform hit = null;
                foreach (var c in t.children) if (c.go.name == part && !c.go.destroyed) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }
        List<Transform> Siblings => _parent != null ? _parent.children : roots;
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetSiblingIndex(int index) {
            var s = Siblings; s.Remove(this);
            s.Insert(index < 0 ? 0 : index > s.Count ? s.Count : index, this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) {
            if (p is null || p.destroyed) p = null;
            if (p == _parent) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: " + name + " cannot go under itself."); return; }
            bool wasActive = go.activeInHierarchy;
            var wp = position; var wr = rotation; var ws = lossyScale;
            if (_parent != null) _parent.children.Remove(this); else roots.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this); else if (!go.prefabRoot) roots.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; ls = p == null ? ws : Div(ws, p.lossyScale); }
            if (wasActive != go.activeInHierarchy) Runner.RefreshTree(go);
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform {
        /// <summary>
        /// Only these three values are kept; unlike Unity, setting them moves or resizes nothing.
        /// </summary>
        Vector2 size = new Vector2(100, 100), amax = new Vector2(.5f, .5f), piv = new Vector2(.5f, .5f);
        void Changed() { if (go != null) Runner.Deliver(go, "OnRectTransformDimensionsChange", null); }
        public Vector2 sizeDelta { get => size; set { size = value; Changed(); } }
        public Vector2 anchorMax { get => amax; set { amax = value; Changed(); } }
        public Vector2 pivot { get => piv; set => piv = value; }
    }
}
