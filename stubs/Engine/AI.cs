// Stand-in for the engine's navigation (NavMesh, NavMeshAgent walking straight to its destination, NavMeshObstacle), written from the callers in src/.
namespace UnityEngine.AI {
    public struct NavMeshHit {
        public Vector3 position, normal;
        public float distance;
        public int mask;
        public bool hit;
    }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public class NavMeshPath {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static class NavMesh {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true, mask = areaMask };
            return true;
        }
        public static bool CalculatePath(Vector3 source, Vector3 target, int areaMask, NavMeshPath path) {
            path.corners = new[] { source, target };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f, angularSpeed = 120, acceleration = 8, stoppingDistance, radius = 0.5f, height = 2, baseOffset;
        public bool updateRotation = true, updatePosition = true, autoBraking = true;
        public int areaMask = -1;
        [System.NonSerialized] Vector3 dest, vel;
        [System.NonSerialized] bool hasDest, stopped;
        public bool isStopped { get => stopped; set { stopped = value; if (value) vel = Vector3.zero; } }
        public bool pathPending => false;
        public bool hasPath => hasDest && remainingDistance > 0;
        public bool isOnNavMesh => isActiveAndEnabled;
        public Vector3 velocity { get => vel; set => vel = value; }
        public Vector3 nextPosition => transform.position;
        public Vector3 destination { get => hasDest ? dest : transform.position; set => SetDestination(value); }
        public float remainingDistance => hasDest ? Flat(dest - transform.position).magnitude : 0;
        public NavMeshPath path {
            get {
                var p = new NavMeshPath();
                if (hasDest) NavMesh.CalculatePath(transform.position, dest, areaMask, p);
                return p;
            }
        }
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
        public bool SetDestination(Vector3 target) {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            dest = target; hasDest = true;
            return true;
        }
        public bool CalculatePath(Vector3 target, NavMeshPath p) => NavMesh.CalculatePath(transform.position, target, areaMask, p);
        public void ResetPath() { hasDest = false; vel = Vector3.zero; }
        public bool Warp(Vector3 pos) { transform.position = pos; ResetPath(); return true; }
        public void Move(Vector3 offset) => transform.position += offset;
        void OnDisable() => ResetPath();
        void Update() {
            vel = Vector3.zero;
            if (!hasDest || stopped) return;
            Vector3 d = Flat(dest - transform.position);
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            float step = Mathf.Min(speed * Time.deltaTime, dist - (autoBraking ? stoppingDistance : 0));
            if (step <= 0) return;
            vel = d / dist * (step / Mathf.Max(Time.deltaTime, 1e-6f));
            if (updatePosition) transform.position += d / dist * step;
            if (updateRotation) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(d), angularSpeed * Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour {
        public bool carving;
        public Vector3 center, size = Vector3.one;
        public float radius = 0.5f, height = 2;
    }
}
