/*
 * Enumerates game modes; Squad is value zero, so the default.
 */
namespace FENTEDOR {
    public enum GameMode {
        Squad,
        Single
    }
}
