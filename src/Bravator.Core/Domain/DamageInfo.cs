/*
 * Immutable record of one hit: source, amount, damage type, element, area radius and aim point.
 * Every value is fixed by the constructor and read-only, so one instance can be passed around
 * without being altered.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public class DamageInfo : IDamageInfo
    {
        public DamageInfo(IAttackTarget damageSource, float damage, DamageType damageType, Element element, float aoeRange, Vector2 aimPosition)
        {
            DamageSource = damageSource;
            Damage = damage;
            DamageType = damageType;
            Element = element;
            AoeRange = aoeRange;
            AimPosition = aimPosition;
        }

        public IAttackTarget DamageSource { get; }
        public float Damage { get; }
        public DamageType DamageType { get; }
        public Element Element { get; }
        public float AoeRange { get; }
        public Vector2 AimPosition { get; }
    }
}
