/*
 * Entity that can take damage from an IDamageInfo, exposing its position, side, attackability,
 * tags and squad.
 */
using System;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IAttackTarget : ITarget, IAliveEntity
    {
        Vector2 Position { get; }
        bool IsOnPlayerSide { get; }
        bool CanBeAttacked { get; }
        string[] Tags { get; }
        ISquad Squad { get; }
        void Damage(IDamageInfo damageInfo);
    }
}
