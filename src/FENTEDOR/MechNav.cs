/*
 * Wraps the mech's NavMeshAgent and keeps a separate target marker that starts at the mech's
 * position and is destroyed with the mech. It also snaps points onto the nav mesh within
 * maxSampleDist and reports arrival once the agent is within its stopping distance.
 */
using UnityEngine;
using UnityEngine.AI;

namespace FENTEDOR {
	/// <summary>
	/// The mech's navigation: its NavMeshAgent, a target marker and nav-mesh queries.
	/// </summary>
	[RequireComponent(typeof(NavMeshAgent))]
	public class MechNav : MonoBehaviour {
		public float maxSampleDist = 10;
		public Transform target;

		[System.NonSerialized] public NavMeshAgent agent;

		void Awake() {
			agent = GetComponent<NavMeshAgent>();
			// A marker made here has no parent, so it does not move with the mech.
			if (!target) target = new GameObject(name + " Nav Target").transform;
			target.position = transform.position;
		}

		void OnDestroy() {
			if (target) Destroy(target.gameObject);
		}

		public bool setNearestNavMeshPoint(Vector3 pos, out Vector3 navPoint) {
			NavMeshHit hit;
			bool found = NavMesh.SamplePosition(pos, out hit, maxSampleDist, NavMesh.AllAreas);
			// On a miss navPoint is pos itself, so callers must check the return value.
			navPoint = found ? hit.position : pos;
			return found;
		}

		public bool hasArrived() {
			return agent.enabled && !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance;
		}
	}
}
