/*
 * Identifies a stolen card only by its Guid, not by a MissionCard object.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class CardStolenEventArgs : EventArgs
    {
        public Guid CardGuid { get; }

        public CardStolenEventArgs(Guid cardGuid)
        {
            CardGuid = cardGuid;
        }
    }
}
