/*
 * Prepares the cards that a reward offers. Reward types that act on deck cards list the campaign's
 * own cards, and the others list card codes from game data. GetOfferedCards picks those codes with
 * a seeded random, so the same seed and game data give the same offer. GetCardBackImageCode
 * prefers the reward type's image over the card back of the campaign's fraction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Services;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Helpers
{
    public static class RewardHelper
    {
        public const int DefaultOfferedCardCount = 3;

        /// <summary>
        /// True for reward types that select among cards already in the campaign, identified by
        /// their campaign id.
        /// </summary>
        public static bool SelectsDeckCard(RewardTypeCode rewardTypeCode)
        {
            switch (rewardTypeCode)
            {
                case RewardTypeCode.RemoveCard:
                case RewardTypeCode.RemoveCampaignCard:
                case RewardTypeCode.UpgradeCampaignCard:
                case RewardTypeCode.Enchant:
                case RewardTypeCode.Alchemy:
                case RewardTypeCode.CampaignCard:
                    return true;
                default:
                    return false;
            }
        }

        public static SelectableCard[] GetCardsToSelect(RewardTypeCode rewardTypeCode, string[] offeredCards,
            ICollection<Guid> excludedCardIds, ICampaignService campaignService, IGameDataManager gameDataManager)
        {
            // Other reward types turn the offered codes into selectable cards with no campaign id;
            // a null array gives an empty result.
            if (!SelectsDeckCard(rewardTypeCode))
            {
                return (offeredCards ?? new string[0])
                    .Select(x => new SelectableCard(x))
                    .ToArray();
            }

            var campaign = campaignService?.Campaign;
            if (campaign == null)
            {
                return new SelectableCard[0];
            }

            // For upgrades, only cards whose next-tier code exists in game data are kept, and each
            // selectable card is flagged as an upgrade. Bravator cards are always excluded.
            var upgrade = rewardTypeCode == RewardTypeCode.UpgradeCampaignCard;
            return campaign.Cards.Values
                .Where(x => excludedCardIds == null || !excludedCardIds.Contains(x.Id))
                .Where(x => !x.CardData.IsBravatorCard)
                .Where(x => !upgrade || gameDataManager.Cards.HasItem(x.CardData.UpgradeNextCardCode ?? string.Empty))
                .Select(x => new SelectableCard(x.CardCode, x.Id, SelectableCard.RecommendationState.Normal, upgrade))
                .ToArray();
        }

        public static string[] GetOfferedCards(RewardModel model, string fractionCode, IGameDataManager gameDataManager, int seed)
        {
            // An explicit card list wins: unknown codes are dropped and no random pick happens.
            if (model.Cards != null && model.Cards.Count > 0)
            {
                return model.Cards.Where(gameDataManager.Cards.HasItem).ToArray();
            }

            // The name of the enum value is lowercased so it can be compared with the card
            // fraction codes; None means the caller's fraction is used.
            var fraction = model.CardFraction == CardFractionCode.None ? fractionCode : model.CardFraction.ToString().ToLowerInvariant();
            var candidates = gameDataManager.Cards.Values
                .Where(x => x.FractionCode == fraction && !x.IsBravatorCard && x.CardRareType != CardRareType.Curse)
                .ToList();
            // Ordering by random.Next() shuffles the candidates, so the seed alone decides which
            // codes are picked.
            var random = new Random(seed);
            var result = new List<string>();
            if (model.CardSuperTypes != null && model.CardSuperTypes.Count > 0)
            {
                foreach (var pair in model.CardSuperTypes)
                {
                    // Each super type takes up to its count. For example, two types with counts 2
                    // and 1 give at most three codes, and fewer when a type has too few
                    // candidates. The generator is shared across the loop, so the order of the
                    // pairs changes the picks.
                    var ofType = candidates.Where(x => x.CardType.ToSuperType() == pair.Key).OrderBy(x => random.Next()).Take(pair.Value);
                    result.AddRange(ofType.Select(x => x.Code));
                }
            }
            else
            {
                // Without super types, RewardAddCardCount is used, or 3 when it is zero or
                // negative.
                var count = model.RewardAddCardCount > 0 ? model.RewardAddCardCount : DefaultOfferedCardCount;
                result.AddRange(candidates.OrderBy(x => random.Next()).Take(count).Select(x => x.Code));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns null when there is no reward type image and no current campaign fraction.
        /// </summary>
        public static string GetCardBackImageCode(IReward reward, IGameDataManager gameDataManager)
        {
            if (gameDataManager.RewardTypes.TryGetItem(reward.RewardTypeCode, out var rewardType) && !string.IsNullOrEmpty(rewardType.Image))
            {
                return rewardType.Image;
            }

            // Reads the current campaign from CampaignScope rather than from a parameter.
            var fractionCode = Environments.CampaignScope.CampaignService?.Campaign?.FractionCode;
            return fractionCode != null && gameDataManager.Fractions.TryGetItem(fractionCode, out var fraction)
                ? fraction.CardBackImageCode
                : null;
        }
    }
}
