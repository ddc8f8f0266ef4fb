/*
 * Passes the MissionCard that was played to handlers, set once in the constructor.
 */
using System;

namespace Bravator.Core.Domain.EventArguments
{
    public class CardPlayedEventArgs : EventArgs
    {
        public MissionCard MissionCard { get; }

        public CardPlayedEventArgs(MissionCard missionCard)
        {
            MissionCard = missionCard;
        }
    }
}
