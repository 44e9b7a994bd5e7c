using System.Collections.Generic;
using UnityEngine;

namespace FENTEDOR {
	/// <summary>
	/// An entity's guns, indexed as the gun buttons are, and the weapons energy (0..100) they share.
	/// In battle it equips the guns that the entity's EquipmentSettings assigns to equip grids.
	/// </summary>
	public class GunventoryContainer : MonoBehaviour {
		[System.NonSerialized] public List<GunController> gunControllers = new List<GunController>();
		[System.NonSerialized] public GunController curEquippedGunController;
		[System.NonSerialized] public float weaponsEnergy = 100;

		PlayerEntity ownerEntity;

		void Awake() {
			ownerEntity = transform.GetComponentInParent<PlayerEntity>();
			ownerEntity.gunventory = this;

			// The Garage equips guns by hand; in battle the saved equip-grid assignments are applied.
			if (Game.s.isInGarage || !ownerEntity.equipment) return;
			foreach (EquipAssignment a in ownerEntity.equipment.assignments) {
				if (a.equipGridID != 0 && a.itemType == ItemType.Weapon && a.itemPrefab)
					EquipGun(a.itemPrefab, a.slotHolderType, a.slotIndex);
			}
		}

		public Gun getGun(int i) {
			return (i >= 0 && i < gunControllers.Count) ? gunControllers[i].gun : null;
		}

		public Gun equip(int i) {
			if (i < 0 || i >= gunControllers.Count) return null;
			curEquippedGunController = gunControllers[i];
			return curEquippedGunController.gun;
		}

		public void fire(int i) {
			if (i >= 0 && i < gunControllers.Count) gunControllers[i].fire();
		}

		public void rechargeAllGuns() {
			foreach (GunController gc in gunControllers) {
				(gc as GunControllerMech)?.rechargeOneTurn();
			}
		}

		/// <summary>
		/// A new gun from itemPrefab, picked up onto the holder of that type; null without one.
		/// </summary>
		public Item EquipGun(Item itemPrefab, SlotHolderType slotHolderType, int slot) {
			GunHolder holder = ownerEntity.gunHolders.Find(h => h && h.slotHolderType == slotHolderType);
			if (!holder) {
				Debug.LogError(ownerEntity + " has no GunHolder for " + slotHolderType + " (slot " + slot + ")");
				return null;
			}
			Item item = Instantiate(itemPrefab);
			ownerEntity.Pickup(item, holder);
			GunController gc = item.GetComponent<GunController>();
			if (gc) gunControllers.Add(gc);
			return item;
		}

		public void UnEquipGun(Item item) {
			if (!item) return;
			GunController gc = item.GetComponent<GunController>();
			gunControllers.Remove(gc);
			if (curEquippedGunController == gc) curEquippedGunController = null;
			if (item.owner) item.owner.Drop(item);
			Destroy(item.gameObject);
		}
	}
}
