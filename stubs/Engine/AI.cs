// Stand-in for the engine's navigation (NavMesh, NavMeshAgent walking straight to its destination, NavMeshObstacle), written from the callers in src/.
namespace UnityEngine.AI {
    public struct NavMeshHit {
        public Vector3 position;
    }

    public class NavMeshPath {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh {
        public const int AllAreas = -1;
        /// <summary>
        /// Always true with the hit at sourcePosition in this stub, ignoring maxDistance and
        /// areaMask, unlike Unity, which finds the nearest mesh point or returns false.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour {
        public float speed = 3.5f, stoppingDistance;
        [System.NonSerialized] Vector3 dest;
        [System.NonSerialized] bool hasDest, stopped;
        public bool isStopped { get => stopped; set => stopped = value; }
        /// <summary>
        /// Always false here; Unity computes paths asynchronously.
        /// </summary>
        public bool pathPending => false;
        // Within 1e-4 of the goal (where the walk stops) counts as there.
        public float remainingDistance => hasDest ? Mathf.Max(0, Flat(dest - transform.position).magnitude - 1e-4f) : 0;
        public NavMeshPath path => new NavMeshPath { corners = hasDest ? new[] { transform.position, dest } : new Vector3[0] };
        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);
        public bool SetDestination(Vector3 target) {
            if (!isActiveAndEnabled) { Debug.LogError("SetDestination: the agent is not active."); return false; }
            dest = target; hasDest = true;
            return true;
        }
        void OnDisable() => hasDest = false;
        void Update() {
            if (!hasDest || stopped) return;
            Vector3 d = Flat(dest - transform.position);
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            float step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (step <= 0) return;
            transform.position += d / dist * step;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(d), 120 * Time.deltaTime);
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
