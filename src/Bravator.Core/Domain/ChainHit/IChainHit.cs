/*
 * State of a chain hit in flight: id, position, target, element, flight progress against duration,
 * and a destroyed event.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace Bravator.Core.Domain.ChainHit
{
    public interface IChainHit
    {
        Guid Id { get; }
        Vector2 Position { get; }
        IAttackTarget CurrentTarget { get; }
        Element Element { get; }
        float CurrentFlyTime { get; }
        float FlyDuration { get; }
        event EventHandler OnChainHitDestroyed;
    }
}
