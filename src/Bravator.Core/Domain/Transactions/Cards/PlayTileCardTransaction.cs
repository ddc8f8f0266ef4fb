/*
 * Plays a tile card in three guarded steps: the card must carry a tile model, the world must
 * accept the tile at this location and rotation, and the card must be paid for. Only then is the
 * tile placed and the card marked as played.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain.Transactions.Cards
{
    public class PlayTileCardTransaction : ITransaction
    {
        public PlayTileCardTransaction(MissionCard missionCard, Rotation rotation, Point location, HashSet<Guid> preselectedCards)
        {
            MissionCard = missionCard;
            Rotation = rotation;
            Location = location;
            PreselectedCards = preselectedCards;
        }

        public MissionCard MissionCard { get; }
        public Rotation Rotation { get; }
        public Point Location { get; }
        public HashSet<Guid> PreselectedCards { get; }

        public bool Process(TransactionService service, TransactionContext context)
        {
            var tileModel = MissionCard?.CardData.TileModel;
            if (tileModel == null)
            {
                context.Fail(LocalizationDataManager.TryTranslate("CardPlayError_NotTile"));
                return false;
            }
            if (!service.WorldService.CanPlaceTile(tileModel, Location, Rotation, out var error))
            {
                // The world service's error text goes through translation, so it is used as a
                // localization key.
                context.Fail(LocalizationDataManager.TryTranslate(error));
                return false;
            }
            // Payment comes after both checks, so a tile that cannot be placed costs nothing.
            if (!service.TryPayForCard(MissionCard, context))
            {
                return false;
            }
            service.WorldService.PlaceTile(tileModel, Location, Rotation);
            service.PlayerDeckService.CardPlayed(MissionCard);
            return true;
        }
    }
}
