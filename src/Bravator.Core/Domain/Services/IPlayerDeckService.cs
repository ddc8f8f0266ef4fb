/*
 * Deck operations for other code: hand size, adding a new card to the draw deck, and discarding or
 * trading a hand card.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Services
{
    public interface IPlayerDeckService
    {
        int CurrentHandCardCount { get; }
        MissionCard AddCardToDrawDeck(string cardCode, bool destroyUnit, Point? point);
        void DiscardCard(MissionCard missionCard);
        void TradeCard(MissionCard missionCard, IEntityCanTradeCard tradingEntity);
    }
}
