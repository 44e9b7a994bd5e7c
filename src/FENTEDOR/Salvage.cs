using UnityEngine;

namespace FENTEDOR
{
	public class Salvage : Item
	{
		[SerializeField] float spawnExplodeForce = 10000;

		/// <summary>
		/// Runs each time it is enabled: it unparents itself and is flung from two units above its
		/// former parent, or from its own position if it had none.
		/// </summary>
		void OnEnable()
		{
			var spawnPos = transform.position;

			if (transform.parent)
				spawnPos = transform.parent.position + Vector3.up * 2;

			transform.parent = null;

			GetComponent<Rigidbody>().AddExplosionForce(spawnExplodeForce * Random.Range(0.5f, 1), spawnPos, 10);
		}

		/// <summary>
		/// Only the local client's entities collect salvage; others leave the item untouched.
		/// </summary>
		public override void Pickup (PlayerEntity owner)
		{
			if (!owner.ownerPlayer.isClient) return;

			base.Pickup(owner);

			if (owner.ownerPlayer.isClient)
			{
				// The HUD shows the total salvage owned, recounted after every pickup; this one
				// joins itemsOwned only after Pickup returns, so it is counted here.
				CanvasMech.s.salvageCountTxt.text = (owner.countItemsOwned<Salvage> () + 1)+"";
			}
		}
	}
}
