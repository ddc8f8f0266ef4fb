/*
 * Card rare type codes; Common is zero, the default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum CardRareType
    {
        Common,
        Rare,
        Legendary,
        Curse
    }
}
