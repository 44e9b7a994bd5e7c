using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace FENTEDOR {
	/// <summary>
	/// An entity's inventory (weapon and buff icons) and where each item is assigned. Kept on the
	/// asset, so the Garage's choices reach the Battle scene.
	/// </summary>
	[CreateAssetMenu(fileName="EquipmentSettings", menuName="FENTEDOR/EquipmentSettings")]
	public class EquipmentSettings : ScriptableObject {
		public static UnityEvent OnLoadoutChanged = new UnityEvent();

		public List<LabItem> weapons = new List<LabItem>();
		public List<LabItem> buffs = new List<LabItem>();
		public List<EquipAssignment> assignments = new List<EquipAssignment>();

		// Items picked up that are not in the inventory above.
		[System.NonSerialized] public List<Item> pickedUpItems = new List<Item>();

		public void SaveAssignment(SlotHolderType slotHolderType, LabItem labItem, int slotIndex, int equipGridID) {
			EquipAssignment a;
			if (!GetAssignmentFor(labItem, out a)) {
				a = new EquipAssignment { itemType = labItem.type, inventoryID = labItem.inventoryID };
				assignments.Add(a);
			}
			a.instanceID = labItem.instanceID;
			a.slotIndex = slotIndex;
			a.equipGridID = equipGridID;
			a.slotHolderType = slotHolderType;
			a.itemPrefab = labItem.itemPrefab;
		}

		public bool GetAssignmentFor(LabItem labItem, out EquipAssignment assignment) {
			assignment = assignments.Find(a => a.itemType == labItem.type && a.inventoryID == labItem.inventoryID);
			return assignment != null;
		}

		public void Pickup(Item item) {
			if (isInInventory(item) || pickedUpItems.Contains(item)) return;
			pickedUpItems.Add(item);
			OnLoadoutChanged.Invoke();
		}

		public void Drop(Item item) {
			if (pickedUpItems.Remove(item)) OnLoadoutChanged.Invoke();
		}

		bool isInInventory(Item item) {
			return item.settings && (weapons.Exists(l => l && l.itemPrefab.settings == item.settings) ||
				buffs.Exists(l => l && l.itemPrefab.settings == item.settings));
		}
	}
}
