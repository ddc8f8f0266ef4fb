/*
 * Two wonder kinds, valued zero and one in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum WonderType
    {
        Relic,
        Treasure
    }
}
