/*
 * Three heal kinds, valued zero to two in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum HealType
    {
        Arrow,
        Area,
        LongDistance
    }
}
