/*
 * Plays a camp card at a location.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Services;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain.Transactions.Cards
{
    public class PlayCampCardTransaction : ITransaction
    {
        public PlayCampCardTransaction(MissionCard missionCard, Point location)
        {
            MissionCard = missionCard;
            Location = location;
        }

        public MissionCard MissionCard { get; }
        public Point Location { get; }

        /// <summary>
        /// A missing card, missing camp data or no tile at the location fails with the NoPlace
        /// message before anything is charged. The camp is created only after payment succeeds,
        /// then announced, and the card is marked played.
        /// </summary>
        public bool Process(TransactionService service, TransactionContext context)
        {
            var campModel = MissionCard?.CardData.SpawnObjectCampData;
            if (campModel == null || !service.MissionDataManager.Tiles.ContainsKey(Location))
            {
                context.Fail(LocalizationDataManager.TryTranslate("CardPlayError_NoPlace"));
                return false;
            }
            if (!service.TryPayForCard(MissionCard, context))
            {
                return false;
            }
            var camp = new Camp(campModel, Location, service.MissionDataManager, service.GoldService, service.Messenger);
            service.Messenger.CampAdded(camp);
            service.PlayerDeckService.CardPlayed(MissionCard);
            return true;
        }
    }
}
