/*
 * Plays a card that spawns a building. It checks that the card has a building model and that the
 * chosen location is among the card's suitable locations. Only then does it pay for the card,
 * spawn the building there and mark the card as played.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Services;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain.Transactions.Cards
{
    public class PlaySpawnBuildingCardTransaction : ITransaction
    {
        public PlaySpawnBuildingCardTransaction(MissionCard missionCard, TileBuilding tileBuilding, Point location)
        {
            MissionCard = missionCard;
            TileBuilding = tileBuilding;
            Location = location;
        }

        public MissionCard MissionCard { get; }
        public TileBuilding TileBuilding { get; }
        public Point Location { get; }

        public bool Process(TransactionService service, TransactionContext context)
        {
            var buildingModel = MissionCard?.CardData.SpawnObjectBuildingModel;
            // A null card, a card without a building model, or a location outside the suitable set
            // all fail with the same no-place message, before anything is paid.
            if (buildingModel == null || !CardPlayHelper.GetSuitableLocations(MissionCard.CardData, service.MissionDataManager, null).Contains(Location))
            {
                context.Fail(LocalizationDataManager.TryTranslate("CardPlayError_NoPlace"));
                return false;
            }
            // The context is handed to the payment, and this method returns false without adding a
            // message of its own.
            if (!service.TryPayForCard(MissionCard, context))
            {
                return false;
            }
            service.WorldService.SpawnBuilding(buildingModel, TileBuilding, Location);
            service.PlayerDeckService.CardPlayed(MissionCard);
            return true;
        }
    }
}
