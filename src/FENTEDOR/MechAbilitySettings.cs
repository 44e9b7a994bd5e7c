/*
 * A ScriptableObject asset holding one mech type's tuning. Armor and HeatArmor are fractions
 * applied as (1 - value) to incoming damage and heat. cooldownRate is heat removed each turn,
 * crouchMoveCost is a percent of motor energy, and canMove decides whether the bot brain tries to
 * travel.
 */
using UnityEngine;

namespace FENTEDOR {
    [CreateAssetMenu(fileName ="MechAbilitySettings",menuName ="FENTEDOR/MechAbilitySettings")]
    public class MechAbilitySettings : ScriptableObject {
        [Space(20)]
        [Range(0f,1f)]
        public float Armor;
        [Range(0f,1f)]
        public float HeatArmor;

        public string nickname = "Mech A";

        [System.NonSerialized] public float ArmorUpgradeLimit = 1f;
        [System.NonSerialized] public float HeatArmorUpgradeLimit = 1f;

        public float MaxHealth = 100f;
        public float HealthUpgradeLimit = 500f;

        [Header("The Furthest Possible Distance This Mech Can Travel Per Turn")]
        public float maxTravelDist = 20f;
        public float TravelDistUpgradeLimit = 200f;
        
        [Header("How Much Heat This Mech Incurs During Travel")]
        public float travelHeat = 1f;
        
        [Header("How Much This Mech Temperature Cools Down Per Turn")]
        [Range(0f, 100f)]
        public float cooldownRate = 25f;

        [Header("How much movement energy to crouch?")]
        [Range(0f, 100f)]
        public float crouchMoveCost = 20f;

        [Header("Can this Mech move at all?")]
        public bool canMove = true;
    }
}
