/*
 * Event payload that carries the data of a bravator card that was played, set once when
 * constructed.
 */
using Bravator.Core.Domain.Cards;

namespace Bravator.Core.Domain.InGameEventParameters
{
    public class BravatorCardPlayedInGameEventParameters : IInGameEventParameters
    {
        public ICardData CardData { get; }

        public BravatorCardPlayedInGameEventParameters(ICardData cardData)
        {
            CardData = cardData;
        }
    }
}
