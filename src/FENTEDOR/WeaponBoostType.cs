/*
 * Enumerates weapon boost kinds; None is value zero and the default.
 */
namespace FENTEDOR {
    public enum WeaponBoostType {
        None,
        Armor,
        Damage,
        HitChance
    }
}
