/*
 * Three start castle kinds, valued zero to two in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum StartCastleType
    {
        Lonely,
        Road,
        Wall
    }
}
