/*
 * Drop target for trading a card. It checks whether the mission card can be traded, gives the
 * entity that does the trade, and handles hover in and out.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface ITradeCardDropObject : IEntityPrefab
    {
        bool CanTradeCard(MissionCard missionCard);
        IEntityCanTradeCard GetEntityCanTradeCard();

        Point Location { get; }

        void TradeCardHoverIn();
        void TradeCardHoverOut();
    }
}
