/*
 * Enumerates item kinds; None is value zero and thus the default.
 */
namespace FENTEDOR
{
    public enum ItemType
    {
        None,
        Weapon,
        Buff
    }
}
