using UnityEngine;

namespace FENTEDOR {
	/// <summary>
	/// A mech's gun: fires once charged, spending weapons energy and heating the shooter, then
	/// recharges over numRechargeTurns squad turns. The turn stays locked for the burst.
	/// </summary>
	public class GunControllerMech : GunController {
		// 0..1; full means charged.
		[System.NonSerialized] public float curCharge = 1;

		GameObject burstLock;

		public bool canFire => curCharge >= 1 && owner && owner.isControllable() && owner.gunventory &&
			owner.gunventory.weaponsEnergy >= gun.gunSettings.energyCost;

		public override void fire() {
			GunSettings gs = gun.gunSettings;
			if (!canFire) {
				if (owner) owner.gunFired(false);
				if (gs.sndDepleted) AudioSource.PlayClipAtPoint(gs.sndDepleted, transform.position);
				return;
			}

			owner.gunventory.weaponsEnergy -= gs.energyCost;
			if (owner.ownerPlayer.isClient) CanvasMech.s.updateCharge(ChargeType.Weapons, owner.gunventory.weaponsEnergy / 100f);
			owner.addHeat(gs.heatOnUse);
			shoot();

			Mech mech = owner as Mech;
			if (mech) mech.hasAttackedThisTurn = true;

			owner.gunFired(true);
			curCharge = 0;

			stop();
			burstLock = new GameObject(name + " Burst Lock");
			burstLock.AddComponent<LockTurnWhileAlive>();
			Destroy(burstLock, gs.burstDuration);
		}

		public override void stop() {
			base.stop();
			if (burstLock) Destroy(burstLock);
		}

		public void rechargeOneTurn() {
			curCharge = Mathf.Min(1, curCharge + 1f / Mathf.Max(1, gun.gunSettings.numRechargeTurns));
		}
	}
}
