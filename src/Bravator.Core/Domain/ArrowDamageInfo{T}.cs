/*
 * Damage data for a unit's ranged shot, read from the source unit at construction: its attack
 * damage, element, range and rate, plus the bullet code. A positive AoE range makes the damage
 * type Area, otherwise Arrow. The shot aims at the target's aim position or, with no target, at
 * the source's own.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class ArrowDamageInfo<T> : DamageInfo, IArrowDamageInfo where T : BaseUnit
    {
        public ArrowDamageInfo(T source, string bulletCode, float aoeRange)
            : base(source, source.AttackDamage, aoeRange > 0 ? DamageType.Area : DamageType.Arrow, source.Element, aoeRange, source.Target?.AimPosition ?? source.AimPosition)
        {
            BulletCode = bulletCode;
            AttackRange = source.AttackRange;
            AttackRpm = source.AttackRpm;
        }

        public const float DefaultArrowSpeed = 8f;
        public const float DefaultArrowAccuracy = 0.1f;

        public string BulletCode { get; }
        public float ArrowSpeed => DefaultArrowSpeed;
        public float ArrowAccuracy => DefaultArrowAccuracy;
        /// <summary>
        /// Uses the same test that chose DamageType.Area in the constructor.
        /// </summary>
        public bool IsAoe => AoeRange > 0;
        public float AttackRange { get; }
        public float AttackRpm { get; }
    }
}
