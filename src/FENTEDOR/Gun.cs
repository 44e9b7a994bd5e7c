using UnityEngine;

namespace FENTEDOR {
	/// <summary>
	/// A weapon fired by its GunController toward aimPos, with the numbers of its GunSettings.
	/// </summary>
	public class Gun : Weapon {
		public GunController gunController;
		public GunController controller => gunController;
		public GunSettings gunSettings => settings as GunSettings;

		[System.NonSerialized] public Vector3 aimPos;
		// Set by reset: a gun fired while the mouse button is held waits for its release first.
		[System.NonSerialized] public bool waitForRelease;

		public void reset() {
			waitForRelease = true;
			gunController.stop();
		}
	}
}
