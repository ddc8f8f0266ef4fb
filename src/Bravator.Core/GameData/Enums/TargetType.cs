/*
 * Three target kinds, valued zero to two in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum TargetType
    {
        AttackUnit,
        BorealUnit,
        Wonder
    }
}
