using System.Linq;
using UnityEngine;
using Martian;

namespace FENTEDOR {
	/// <summary>
	/// Fires its gun: a shot along the line to gun.aimPos that hits the first thing it meets.
	/// A shot lasts burstDuration; fire() during it does nothing.
	/// </summary>
	public class GunController : MonoBehaviour {
		public Gun gun;
		[Tooltip("Aimed at a point on the ground (AimSelector), then fired at it")]
		public bool isGrenade;
		[Tooltip("Damage of a hit before the GunSettings multiplier and distance falloff")]
		public float baseDmg = 20;

		protected float shotEndTime;

		public PlayerEntity owner => gun.owner;

		public virtual void fire() {
			if (!owner || Time.time < shotEndTime) return;
			shotEndTime = Time.time + gun.gunSettings.burstDuration;
			shoot();
			owner.gunFired(true);
		}

		// Ends a shot in progress.
		public virtual void stop() {
			shotEndTime = 0;
		}

		// Take the gun off its owner.
		public void Drop() {
			if (!owner) return;
			if (owner.gunventory) owner.gunventory.UnEquipGun(gun);
			else owner.Drop(gun);
		}

		/// <summary>
		/// The first collider (bulletLayerMask, not the shooter's own) on the line from the muzzle to
		/// aimPos takes the hit: a PlayerEntity loses health and gains heatOnHit, an Asteroid heats.
		/// </summary>
		protected void shoot() {
			GunSettings gs = gun.gunSettings;
			Vector3 from = transform.IsChildOf(owner.tf) ? transform.position : owner.tf.position;
			Vector3 toAim = gun.aimPos - from;
			var hits = Physics.RaycastAll(new Ray(from, toAim), toAim.magnitude, GameData.s.settings.bulletLayerMask, QueryTriggerInteraction.Ignore);
			foreach (RaycastHit hit in hits.OrderBy(h => h.distance)) {
				if (hit.transform.IsChildOf(owner.tf)) continue;
				float dmg = gs.getDmgForDistance(hit.distance, baseDmg);
				PlayerEntity target = hit.collider.GetComponentInParent<PlayerEntity>();
				Asteroid asteroid = hit.collider.GetComponentInParent<Asteroid>();
				if (target) {
					target.addHealth(-dmg, InjuryCause.Projectile, owner);
					target.addHeat(gs.heatOnHit);
				} else if (asteroid) {
					asteroid.doHit(dmg);
				}
				return;
			}
		}
	}
}
