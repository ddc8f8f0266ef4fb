/*
 * Entity with current and basic speed; TryGetMoveMapDirection reports whether a world direction is
 * available.
 */
using System;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IMovingEntity
    {
        float Speed { get; }
        float BasicSpeed { get; }
        event EventHandler OnSpeedChanged;
        bool TryGetMoveMapDirection(out Vector3 direction);
    }
}
