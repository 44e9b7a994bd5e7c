/*
 * Holds the data for a buff item asset: what the buff affects, how it is used, and its effect
 * strength and health threshold as percentages.
 */
using UnityEngine;

namespace FENTEDOR
{
	[CreateAssetMenu(fileName="BuffSettings", menuName="FENTEDOR/BuffSettings")]
	public class BuffSettings : ItemSettings 
	{
        public BuffType type;
		public BuffUseType useType;

		[Header("For Weapon Boost Types Only")]
		public WeaponBoostType weaponBoostType;

		[Header("Percentage of Effect")]
		[Range(0, 100)]
		public float influence = 100;

		[Header("For Health-Based Use-Type Only")]
		[Range(0, 100)]
		public float health = 100;
	}
}
