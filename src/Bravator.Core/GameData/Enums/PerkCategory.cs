/*
 * Eight perk categories, valued zero to seven in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum PerkCategory
    {
        Mission,
        Commander,
        Dictate,
        Circle,
        Rune,
        WeaponRune,
        Potion,
        AreaAuraBonus
    }
}
