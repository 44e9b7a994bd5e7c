using UnityEngine;

namespace FENTEDOR {
	/// <summary>
	/// An item to fight with: PlayerEntity.Pickup holds it as the entity's weapon.
	/// </summary>
	public class Weapon : Item {
	}
}
