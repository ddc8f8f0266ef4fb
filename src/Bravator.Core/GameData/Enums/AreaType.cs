/*
 * Area type codes, numbered from zero in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum AreaType
    {
        Circle,
        Square3X3,
        Road,
        Road5X5
    }
}
