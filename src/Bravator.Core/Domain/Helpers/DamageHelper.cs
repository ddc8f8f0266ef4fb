/*
 * Chooses a damage element type from the element of the unit that dealt the damage.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Helpers
{
    public static class DamageHelper
    {
        public static DamageElementType GetDamageElementType(IAttackTarget damageSender)
        {
            if (damageSender == null)
            {
                return DamageElementType.Default;
            }

            // A sender that is not a BaseUnit falls back to ElementCode.None and so gets
            // PhysicalDamage; only a null sender gets Default.
            switch ((damageSender as BaseUnit)?.Element.Code ?? ElementCode.None)
            {
                case ElementCode.Fire:
                    return DamageElementType.FireDamage;
                case ElementCode.Water:
                    return DamageElementType.WaterDamage;
                case ElementCode.Darkness:
                    return DamageElementType.AcidDamage;
                case ElementCode.None:
                case ElementCode.Neutral:
                    return DamageElementType.PhysicalDamage;
                // Any element code not listed above yields BlankDamage.
                default:
                    return DamageElementType.BlankDamage;
            }
        }
    }
}
