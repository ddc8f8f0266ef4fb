/*
 * Entity with an attack target and an aggression mode, with an event for mode changes.
 */
using System;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithTarget
    {
        IAttackTarget Target { get; }
        bool InAggressionMode { get; }
        event EventHandler OnAggressionModeChanged;
    }
}
