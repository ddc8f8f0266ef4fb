/*
 * Lets an entity accept mission cards, price them in gold and record each trade.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityCanTradeCard
    {
        bool CanTradeCard(MissionCard missionCard);
        int GetTradeGold(MissionCard missionCard);
        void CardTraded(MissionCard missionCard);
    }
}
