/*
 * Reports a mission card added, identified by its Guid. Location is nullable, so a card can arrive
 * without a map point, and ToDeck flags whether it went to the deck.
 */
using System;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.EventArguments
{
    public class CardAddedEventArgs : EventArgs
    {
        public Guid MissionCardId { get; }
        public Point? Location { get; }
        public bool ToDeck { get; }

        public CardAddedEventArgs(Guid missionCardId, Point? location, bool toDeck)
        {
            MissionCardId = missionCardId;
            Location = location;
            ToDeck = toDeck;
        }
    }
}
