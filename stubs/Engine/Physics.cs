// Stand-in for the engine's physics (Rigidbody, colliders, raycasts, triggers, collisions, mouse events), written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine {
    public enum QueryTriggerInteraction { UseGlobal, Ignore }
    public enum CollisionDetectionMode { Discrete }
    public enum RigidbodyInterpolation { None }

    public class Rigidbody : Component {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public bool useGravity = true, isKinematic;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;
        [System.NonSerialized] internal Vector3 accel;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 f) { if (!isKinematic) accel += f / (mass > 0 ? mass : 1); }
        public void AddRelativeForce(Vector3 f) => AddForce(transform.TransformDirection(f));
        public void AddExplosionForce(float force, Vector3 pos, float radius, float upwards = 0) {
            Vector3 d = transform.position - (pos - Vector3.up * upwards);
            float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            AddForce((dist > 1e-5f ? d / dist : Vector3.up) * force * (radius > 0 ? 1 - dist / radius : 1));
        }
    }

    public class Collider : Component {
        static int nextId;
        [System.NonSerialized] internal int id = ++nextId;
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool Cast(Ray ray, float r, out RaycastHit hit) {
            hit = default;
            // Rays and sphere casts here test the collider's world axis-aligned bounds, grown by
            // the cast radius on every side. A rotated BoxCollider is therefore hit as its
            // enclosing box, and a sphere cast meets square edges, whereas Unity tests the real
            // shape. RaycastHit here also carries no normal.
            Bounds b = bounds; b.Expand(r * 2);
            if (!Physics.RayBox(ray, b, out float t, out Vector3 n)) return false;
            hit = new RaycastHit { point = ray.GetPoint(t) - n * r, distance = t, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds {
            get {
                Vector3 e = size * 0.5f, mn = Vector3.positiveInfinity, mx = Vector3.negativeInfinity;
                for (int i = 0; i < 8; i++) {
                    Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    mn = Vector3.Min(mn, p); mx = Vector3.Max(mx, p);
                }
                Bounds b = default; b.SetMinMax(mn, mx); return b;
            }
        }
    }

    public class SphereCollider : Collider {
        public Vector3 center;
        public float radius = 0.5f;
        internal Vector3 worldCenter => transform.TransformPoint(center);
        internal float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        public override Bounds bounds => new Bounds(worldCenter, Vector3.one * (2 * worldRadius));
        internal override bool Cast(Ray ray, float r, out RaycastHit hit) {
            hit = default;
            Vector3 c = worldCenter, oc = ray.origin - c, d = ray.direction;
            float R = worldRadius + r, b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - R * R, disc = b * b - cc;
            if (cc < 0 || disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            if (t < 0) return false;
            Vector3 n = (ray.GetPoint(t) - c).normalized;
            hit = new RaycastHit { point = ray.GetPoint(t) - n * r, distance = t, collider = this };
            return true;
        }
    }

    public class Collision {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
    }

    public struct RaycastHit {
        public Vector3 point;
        public float distance;
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public static class Physics {
        public const int DefaultRaycastLayers = -5;
        const float Inf = float.PositiveInfinity;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<long, (Collider, Collider)> triggers = new(), contacts = new();
        static GameObject hover;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => First(Hits(ray, 0, maxDistance, layerMask, q), out hitInfo);
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Inf, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => First(Hits(new Ray(origin, direction), radius, maxDistance, layerMask, q), out hitInfo);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Inf, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal) => Hits(ray, 0, maxDistance, layerMask, q).ToArray();

        static bool First(List<RaycastHit> hits, out RaycastHit hit) { hit = hits.Count > 0 ? hits[0] : default; return hits.Count > 0; }

        static List<RaycastHit> Hits(Ray ray, float r, float maxD, int mask, QueryTriggerInteraction q) {
            var list = new List<RaycastHit>();
            bool trig = q != QueryTriggerInteraction.Ignore;
            if (ray.direction == Vector3.zero) return list;
            foreach (var c in Live())
                if ((!c.isTrigger || trig) && (mask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, r, out var h) && h.distance <= maxD) list.Add(h);
            list.Sort((a, b) => a.distance.CompareTo(b.distance));
            return list;
        }

        static List<Collider> Live() {
            var l = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.enabled && !c.gameObject.isPrefabAsset) l.Add(c);
            return l;
        }

        internal static bool RayBox(Ray ray, Bounds b, out float t, out Vector3 n) {
            Vector3 o = ray.origin, d = ray.direction, mn = b.min, mx = b.max;
            float tmin = float.NegativeInfinity, tmax = Inf;
            t = 0; n = Vector3.zero;
            for (int i = 0; i < 3; i++) {
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i], s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; n = Vector3.zero; n[i] = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0) return false;
            t = tmin;
            return true;
        }

        /// <summary>
        /// Apart from the upward lift below, bodies in this stub pass through each other and
        /// through static colliders they meet from the side. There is no bounce or friction either,
        /// unlike Unity, which resolves every contact between colliders.
        /// </summary>
        internal static void Simulate(float dt) {
            var cols = Live();
            var rbs = new Rigidbody[cols.Count];
            var prevMin = new float[cols.Count];
            for (int i = 0; i < cols.Count; i++) { rbs[i] = cols[i].attachedRigidbody; prevMin[i] = cols[i].bounds.min.y; }
            var bodies = new List<Rigidbody>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) {
                if (rb.gameObject.isPrefabAsset) continue;
                if (rb.isKinematic) { rb.accel = Vector3.zero; continue; }
                bodies.Add(rb);
                Vector3 v = (rb.velocity + (rb.accel + (rb.useGravity ? gravity : Vector3.zero)) * dt) * Mathf.Max(0, 1 - rb.drag * dt);
                Vector3 w = Vector3.ClampMagnitude(rb.angularVelocity * Mathf.Max(0, 1 - rb.angularDrag * dt), rb.maxAngularVelocity);
                rb.velocity = v; rb.angularVelocity = w;
                rb.accel = Vector3.zero;
                Transform t = rb.transform;
                t.position += v * dt;
                if (w.sqrMagnitude > 0) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
            }
            // A body does not sink into a static collider below it: it is lifted to rest on its top.
            foreach (var rb in bodies) {
                float lift = 0;
                for (int i = 0; i < cols.Count; i++) {
                    if (rbs[i] != rb || cols[i].isTrigger) continue;
                    Bounds b = cols[i].bounds;
                    for (int j = 0; j < cols.Count; j++) {
                        if (rbs[j] != null || cols[j].isTrigger) continue;
                        Bounds s = cols[j].bounds;
                        float top = s.max.y;
                        if (b.min.x < s.max.x && b.max.x > s.min.x && b.min.z < s.max.z && b.max.z > s.min.z && b.min.y < top
                            && (b.center.y >= top || prevMin[i] >= top - 0.01f)) lift = Mathf.Max(lift, top - b.min.y);
                    }
                }
                if (lift > 0) {
                    rb.transform.position += Vector3.up * lift;
                    Vector3 v = rb.velocity;
                    if (v.y < 0) { v.y = 0; rb.velocity = v; }
                }
            }
            // Overlapping pairs: triggers when one is a trigger, contacts when one has a Rigidbody.
            var bs = new Bounds[cols.Count];
            for (int i = 0; i < cols.Count; i++) bs[i] = cols[i].bounds;
            var nowT = new Dictionary<long, (Collider, Collider)>();
            var nowC = new Dictionary<long, (Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++) {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || (rbs[i] != null && rbs[i] == rbs[j]) || !Touch(a, bs[i], b, bs[j])) continue;
                    if (a.id > b.id) (a, b) = (b, a);
                    long key = ((long)a.id << 32) | (uint)b.id;
                    // Trigger messages fire here for any overlapping pair that includes a trigger,
                    // even when neither collider has a Rigidbody. Collision messages fire when
                    // either has one, kinematic included. Unity needs a Rigidbody for triggers and
                    // a non-kinematic one for collisions.
                    if (a.isTrigger || b.isTrigger) nowT[key] = (a, b);
                    else if (rbs[i] != null || rbs[j] != null) nowC[key] = (a, b);
                }
            foreach (var kv in triggers)
                if (!nowT.ContainsKey(kv.Key)) { Send(kv.Value.Item1, "OnTriggerExit", kv.Value.Item2); Send(kv.Value.Item2, "OnTriggerExit", kv.Value.Item1); }
            var oldT = triggers; triggers = nowT;
            foreach (var kv in nowT)
                if (!oldT.ContainsKey(kv.Key)) { Send(kv.Value.Item1, "OnTriggerEnter", kv.Value.Item2); Send(kv.Value.Item2, "OnTriggerEnter", kv.Value.Item1); }
            // This stub sends only OnTriggerEnter, OnTriggerExit and OnCollisionEnter. Unity also
            // sends OnTriggerStay, OnCollisionStay and OnCollisionExit.
            var oldC = contacts; contacts = nowC;
            foreach (var kv in nowC)
                if (!oldC.ContainsKey(kv.Key)) {
                    var (a, b) = kv.Value;
                    // The Collision passed here holds only the other collider. Unity also fills in
                    // contact points, relative velocity and impulse.
                    Send(a, "OnCollisionEnter", new Collision { collider = b });
                    Send(b, "OnCollisionEnter", new Collision { collider = a });
                }
        }

        static bool Touch(Collider a, Bounds A, Collider b, Bounds B) {
            const float e = 1e-3f;
            Vector3 a0 = A.min, a1 = A.max, b0 = B.min, b1 = B.max;
            for (int i = 0; i < 3; i++) if (a0[i] > b1[i] + e || b0[i] > a1[i] + e) return false;
            if (a is SphereCollider sa && b is SphereCollider sb) return (sa.worldCenter - sb.worldCenter).magnitude <= sa.worldRadius + sb.worldRadius + e;
            if (a is SphereCollider s1) return B.SqrDistance(s1.worldCenter) <= (s1.worldRadius + e) * (s1.worldRadius + e);
            if (b is SphereCollider s2) return A.SqrDistance(s2.worldCenter) <= (s2.worldRadius + e) * (s2.worldRadius + e);
            // Two boxes count as touching whenever their world bounds overlap, within e. Rotated
            // boxes therefore touch sooner than in Unity, which checks the real shapes.
            return true;
        }

        static void Send(Collider c, string msg, object arg) {
            if (c == null) return;
            GameObject go = c.gameObject;
            go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
        }

        internal static void ProcessMouse() {
            Camera cam = Camera.main;
            if (cam == null || Host.pointerOverUI) return;
            GameObject now = null;
            var hits = Hits(cam.ScreenPointToRay(Input.mousePosition), 0, cam.farClipPlane, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
            if (hits.Count > 0) now = hits[0].rigidbody != null ? hits[0].rigidbody.gameObject : hits[0].collider.gameObject;
            // Only OnMouseOver, OnMouseDown and OnMouseExit are sent in this stub. Unity also
            // sends OnMouseEnter, OnMouseUp, OnMouseDrag and OnMouseUpAsButton.
            if (hover != now) {
                if (hover != null) hover.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
                hover = now;
            }
            if (now == null) return;
            now.SendMessage("OnMouseOver", null, SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonDown(0)) now.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
