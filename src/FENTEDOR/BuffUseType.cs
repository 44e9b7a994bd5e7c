/*
 * Enumerates buff use modes; Unlimited is value zero, the default.
 */
namespace FENTEDOR {
    public enum BuffUseType {
        Unlimited,
        OneTime,
        HealthBased
    }
}
