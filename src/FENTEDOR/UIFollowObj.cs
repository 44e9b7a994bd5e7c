using UnityEngine;

namespace FENTEDOR {
	/// <summary>
	/// Keeps its UI object at followTF.
	/// </summary>
	public class UIFollowObj : MonoBehaviour {
		public Transform followTF;

		void LateUpdate() {
			transform.position = followTF.position;
		}
	}
}
