namespace FENTEDOR {
	/// <summary>
	/// Where one inventory item sits: its grid (0 = the unequipped grid), slot and slot holder type,
	/// and the item prefab to equip it again.
	/// </summary>
	[System.Serializable]
	public class EquipAssignment {
		public ItemType itemType;
		public int inventoryID;
		public int instanceID;
		public int slotIndex;
		public int equipGridID;
		public SlotHolderType slotHolderType;
		public Item itemPrefab;

		public override string ToString() {
			return $"{itemType} #{inventoryID} (instance {instanceID}) {itemPrefab?.name}: grid {equipGridID} slot {slotIndex} on {slotHolderType}";
		}
	}
}
