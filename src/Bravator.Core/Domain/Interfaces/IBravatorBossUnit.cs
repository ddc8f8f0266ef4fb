/*
 * Boss unit contract that adds its boss model and events for casting progress and teleport
 * position.
 */
using System;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IBravatorBossUnit : IUnit, IEntityWithStates, IMovingEntity
    {
        BravatorBossModel BossModel { get; }
        event Action<float> OnCastingProgressChanged;
        event Action<Vector2> OnTeleported;
    }
}
