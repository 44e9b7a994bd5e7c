/*
 * Enumerates injury causes; None is value zero, the default for unset fields.
 */
namespace FENTEDOR {
    public enum InjuryCause {
        None,
        Suicide,
        Projectile,
        CarExplosion,
        Melee
    }
}
