/*
 * Entity driven by states that exposes its current state and state set, and raises an event on
 * each state change.
 */
using System;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithStates
    {
        IState CurrentState { get; }
        StateSet StateSet { get; }
        event EventHandler<StateChangedEventArgs> OnStateChanged;
    }
}
