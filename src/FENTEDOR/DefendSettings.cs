/*
 * Stores one defend type's tuning as an editor-created asset, with each armor value being the
 * fraction of incoming damage a shield removes, from 0 to 1.
 */
using UnityEngine;

namespace FENTEDOR {
[CreateAssetMenu(fileName = "DefendSettings", menuName = "FENTEDOR/DefendSettings")]
public class DefendSettings : ScriptableObject {

	public string nickname;

	public string animTrigger;

	public float shieldRecoveryRate = 25;
	public float maxShieldHealth = 100;

	[Header("Protection")]
	[Range(0,1)] public float shieldArmorProjectile = 0.5f;
	[Range(0,1)] public float shieldArmorHeat = 0.5f;

	[Space(20)]
	[Tooltip("Number of Squad Turns that must pass before this can be used again.")]
	public int numRechargeTurns = 1;
}

}
