using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FENTEDOR {
	/// <summary>
	/// Client aiming: the next press on the ground picks a point. A grenade gun fires at it,
	/// otherwise onAimed gets it. Aiming lasts until that press is released, so nothing else
	/// takes the press, or until a new client mech is selected.
	/// </summary>
	public class AimSelector : MonoBehaviour {
		public static AimSelector s;

		[System.NonSerialized] public bool isAiming;

		Gun gun;
		Action<Vector3> onAimed;
		bool picked;

		void Awake() {
			s = this;
		}

		void Start() {
			GameManagerSquad.s.OnClientSelectedNewEntity.AddListener(() => isAiming = picked = false);
		}

		public void startClientAimingMode(Gun gun, Action<Vector3> onAimed) {
			this.gun = gun;
			this.onAimed = onAimed;
			picked = false;
			isAiming = true;
		}

		void Update() {
			if (!isAiming || picked || !Input.GetMouseButtonDown(0)) return;
			if (EventSystem.current && EventSystem.current.IsPointerOverGameObject()) return;

			RaycastHit hit;
			if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Camera.main.farClipPlane, LayerMask.GetMask("Ground")))
				return;

			picked = true;
			if (gun && gun.gunController.isGrenade) {
				gun.aimPos = hit.point;
				gun.gunController.fire();
			} else {
				onAimed?.Invoke(hit.point);
			}
		}

		void LateUpdate() {
			if (picked && !Input.GetMouseButton(0)) {
				picked = false;
				isAiming = false;
			}
		}
	}
}
