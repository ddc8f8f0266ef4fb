/*
 * Entity that may carry a counter with a maximum value, with events for counter changes,
 * destruction and restoration.
 */
using System;
using Bravator.Core.Domain.EventArguments;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ICounting
    {
        Guid Id { get; }
        bool HasCounter { get; }
        int CounterMaxValue { get; }
        event EventHandler<CounterArgs> OnCounterChanged;
        event EventHandler OnDestroyed;
        event EventHandler OnRestored;
    }
}
