using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Services
{
    public interface IPlayerDeckService
    {
        int CurrentHandCardCount { get; }
        MissionCard AddCardToDrawDeck(string cardCode, bool shuffle, Point? location);
        void DiscardCard(MissionCard missionCard);
        void TradeCard(MissionCard missionCard, IEntityCanTradeCard tradingEntity);
    }
}
