/*
 * Super types that CardTypeExtensions.ToSuperType maps every card type onto.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum CardSuperType
    {
        Tile,
        Spell,
        Skill,
        Adviser
    }
}
