/*
 * Three complexity levels, valued zero to two in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum MissionComplexity
    {
        Simple,
        Common,
        Challenging
    }
}
