/*
 * Describes one damage application: source, amount, type, element, area-of-effect range and aim
 * position.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IDamageInfo
    {
        IAttackTarget DamageSource { get; }
        float Damage { get; }
        DamageType DamageType { get; }
        Element Element { get; }
        float AoeRange { get; }
        Vector2 AimPosition { get; }
    }
}
