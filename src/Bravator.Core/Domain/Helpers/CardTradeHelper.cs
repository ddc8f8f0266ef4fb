/*
 * Extension that reports whether a building can trade a mission card; buildings that do not
 * implement IEntityCanTradeCard always answer false.
 */
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Helpers
{
    public static class CardTradeHelper
    {
        public static bool CanTradeCard(this IBuilding building, MissionCard missionCard)
        {
            return building is IEntityCanTradeCard tradingEntity && tradingEntity.CanTradeCard(missionCard);
        }
    }
}
