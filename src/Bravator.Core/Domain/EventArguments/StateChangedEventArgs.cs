/*
 * Carries both the new State and the previous OldState; the constructor takes the new one first,
 * so argument order matters.
 */
using System;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.EventArguments
{
    public class StateChangedEventArgs : EventArgs
    {
        public IState State { get; }
        public IState OldState { get; }

        public StateChangedEventArgs(IState state, IState oldState)
        {
            State = state;
            OldState = oldState;
        }
    }
}
