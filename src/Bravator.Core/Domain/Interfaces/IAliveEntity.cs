/*
 * Entity with base and current health and shield, an alive state, and events for health changes,
 * destruction and restoration.
 */
using System;
using Bravator.Core.Domain.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IAliveEntity : IEntity
    {
        AliveState AliveState { get; }
        int Health { get; }
        int CurrentHealth { get; }
        int Shield { get; }
        int CurrentShield { get; }
        event EventHandler OnCurrentHealthChanged;
        event EventHandler OnDestroyed;
        event EventHandler OnRestored;
    }
}
