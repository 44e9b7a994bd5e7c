/*
 * Enumerates slot holder positions; None is value zero, the default.
 */
namespace FENTEDOR {
    public enum SlotHolderType {
        None,
        LeftArm,
        RightArm,
        Torso
    }
}
