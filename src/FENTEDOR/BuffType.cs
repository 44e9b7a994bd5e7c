/*
 * Enumerates buff kinds; None is value zero, so unset fields default to it.
 */
namespace FENTEDOR {
    public enum BuffType {
        None,
        VisibilityCloak,
        AddAttack,
        HeatSink, // For cool stuff down faster
        ShieldBoost,
        HealthBoost,
        WalkDistanceBoost,
        BulletBoost,
        LaserBoost,
        MissileBoost,
        FlameBoost
    }
}
