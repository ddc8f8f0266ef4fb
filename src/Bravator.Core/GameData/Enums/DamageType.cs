/*
 * Damage type codes; Arrow is zero, the enum's default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum DamageType
    {
        Arrow,
        Missile,
        Area,
        Ray
    }
}
