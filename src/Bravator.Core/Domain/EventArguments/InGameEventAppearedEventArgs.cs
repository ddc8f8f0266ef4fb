/*
 * Announces an in-game event by its InGameEventCode, pairing that code with an
 * IInGameEventParameters object that is passed through untouched.
 */
using System;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class InGameEventAppearedEventArgs : EventArgs
    {
        public InGameEventCode InGameEventCode { get; }
        public IInGameEventParameters Parameters { get; }

        public InGameEventAppearedEventArgs(InGameEventCode inGameEventCode, IInGameEventParameters parameters)
        {
            InGameEventCode = inGameEventCode;
            Parameters = parameters;
        }
    }
}
