using UnityEngine;

namespace FENTEDOR {
	/// <summary>
	/// A mount on an entity for the guns of one SlotHolderType; picked-up guns are parented to it.
	/// </summary>
	public class GunHolder : MonoBehaviour {
		public SlotHolderType slotHolderType;
	}
}
