/*
 * Damage element codes; Default is zero and also the enum's default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum DamageElementType
    {
        Default,
        DefaultAttack,
        PhysicalDamage,
        BlankDamage,
        FireDamage,
        WaterDamage,
        AcidDamage
    }
}
