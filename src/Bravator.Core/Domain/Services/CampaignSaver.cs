/*
 * Converts a running campaign into a CampaignSaveModel and rebuilds campaign state from one.
 * Create reads the campaign plus CampaignService's crown shop and cached shops and node
 * processors. Restore runs on a campaign freshly built from the same seed and writes back node
 * states, counters, cards, rewards, the pending question and the crown shop. When restoring,
 * cards, rewards and offers whose codes are no longer in game data are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Saves;
using Bravator.Core.Domain.Shops;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;

namespace Bravator.Core.Domain.Services
{
    public static class CampaignSaver
    {
        public static CampaignSaveModel Create(CampaignService service)
        {
            var campaign = service.Campaign;
            // Nodes are saved by position (act, stage, index), so restoring needs the same
            // campaign layout. A card's remaining uses are stored only when the card keeps them
            // across the campaign, and pending campaign rewards all get key 0.
            var save = new CampaignSaveModel
            {
                CampaignCode = campaign.Code,
                FractionCode = campaign.FractionCode,
                SubFractionCode = campaign.SubFractionCode,
                CampaignMode = campaign.CampaignMode,
                Seed = campaign.Seed,
                ActiveActIndex = campaign.ActiveActIndex,
                ActiveNodeId = campaign.ActiveNode?.Id ?? -1,
                CrownsCount = campaign.CrownsCount,
                CorruptionValue = campaign.CorruptionValue,
                StartExp = campaign.StartExp,
                RewardOffersCount = campaign.RewardOffersCount,
                Acts = campaign.Acts.Select(x => new ActSaveModel
                {
                    Nodes = x.Nodes.Select(stage => stage.Select(node => new NodeSaveModel { State = node.State, IsReopened = node.IsReopened }).ToList()).ToList()
                }).ToList(),
                Cards = campaign.Cards.Values.Select(x => new CampaignCardSaveModel
                {
                    Id = x.Id.ToString(),
                    Code = x.CardCode,
                    Enchant = x.EnchantCode,
                    UseCountLeft = x.RememberUseCountDuringCampaign ? x.UseCountLeft : null
                }).ToList(),
                Rewards = campaign.Rewards.OfType<Reward>().Select(x => ToSave(x, 0)).ToList(),
                PostQuestionSaveModel = campaign.CurrentQuestion == null
                    ? null
                    : new QuestionSaveModel { Code = campaign.CurrentQuestion.Code, IsPassed = campaign.CurrentQuestion.IsPassed },
                Artifacts = campaign.Artifacts.ToList(),
                Ascensions = campaign.Ascensions.ToList(),
                UnsealedCards = campaign.UnsealedCards.ToList(),
                Statistic = campaign.Statistic,
                CrownShopOffers = service.CrownShop?.OfferedCards.Select(x => new CrownShopOfferSaveModel
                {
                    CardCode = x.CardModel.Code,
                    CrownPrice = x.CrownPrice,
                    IsSold = x.IsSold
                }).ToList(),
                CrownShopChangeCorruptionIsFree = service.CrownShop?.ChangeCorruptionIsFree ?? false,
                SoldProducts = service.GetSoldProducts().ToList(),
                UnlockedProducts = service.GetUnlockedProducts().ToList()
            };

            // Rewards of node processors and unlockable products built so far are saved with their
            // keys; keys[i] belongs to rewards[i].
            var rewards = service.GetStatefulRewards(out var keys).ToList();
            for (var i = 0; i < rewards.Count; i++)
            {
                save.NodeRewards.Add(ToSave(rewards[i], keys[i]));
            }

            // States loaded earlier whose keys were not rebuilt this session are carried over, so
            // node rewards not opened since loading keep their saved state.
            save.NodeRewards.AddRange((service.LoadedSave?.NodeRewards ?? new List<RewardStateSaveModel>()).Where(x => !keys.Contains(x.Key)));

            return save;
        }

        public static void Restore(CampaignService service, Campaign campaign, CampaignSaveModel save)
        {
            // Clamped into the act range: a saved index 7 with 3 acts becomes 2, and a negative
            // index becomes 0.
            campaign.ActiveActIndex = Math.Max(0, Math.Min(save.ActiveActIndex, campaign.Acts.Length - 1));
            foreach (var node in campaign.AllNodes)
            {
                var stage = campaign.Acts[node.ActCode].Nodes[node.StageIndex];
                // The node's index in its stage array selects its saved entry; a missing act,
                // stage or node gives null, and the node keeps its built state.
                var nodeSave = save.Acts?.ElementAtOrDefault(node.ActCode)?.Nodes?.ElementAtOrDefault(node.StageIndex)
                    ?.ElementAtOrDefault(Array.IndexOf(stage, node));
                if (nodeSave?.State != null)
                {
                    node.State = nodeSave.State.Value;
                    node.IsReopened = nodeSave.IsReopened;
                }
            }

            // A negative id means no active node.
            campaign.ActiveNode = save.ActiveNodeId >= 0 ? campaign.GetNode(save.ActiveNodeId) : null;
            campaign.CrownsCount = save.CrownsCount;
            campaign.CorruptionValue = save.CorruptionValue;
            campaign.StartExp = save.StartExp;
            campaign.RewardOffersCount = save.RewardOffersCount;
            campaign.Statistic = save.Statistic ?? new CampaignStatistic();
            // Ascensions are replaced, while artifacts and unsealed cards are added to what the
            // campaign already holds.
            campaign.Ascensions = (save.Ascensions ?? new List<string>()).ToArray();
            campaign.Artifacts.AddRange(save.Artifacts ?? new List<string>());
            foreach (var code in save.UnsealedCards ?? new List<string>())
            {
                campaign.UnsealedCards.Add(code);
            }

            // Cards with codes missing from game data are skipped, and an unreadable id gets a new
            // Guid.
            foreach (var cardSave in (save.Cards ?? new List<CampaignCardSaveModel>()).Where(x => service.GameData.Cards.HasItem(x.Code ?? string.Empty)))
            {
                var card = new CampaignCard(ParseId(cardSave.Id) ?? Guid.NewGuid(), cardSave.Code, service.GameData);
                // None means no enchant, so nothing is applied.
                if (cardSave.Enchant != EnchantCode.None)
                {
                    card.Enchant(cardSave.Enchant);
                }

                if (cardSave.UseCountLeft.HasValue)
                {
                    card.SetUseCountLeft(cardSave.UseCountLeft);
                }

                campaign.Cards.Add(card.Id, card);
            }

            foreach (var rewardSave in save.Rewards ?? new List<RewardStateSaveModel>())
            {
                // Rewards are rebuilt with their saved offers so the choices stay the same;
                // unknown reward codes are dropped.
                var reward = service.CreateReward(rewardSave.RewardCode, rewardSave.OfferedCards?.ToArray());
                if (reward != null)
                {
                    reward.Restore(rewardSave.SelectedCardCode, ParseId(rewardSave.SelectedCampaignCardId), rewardSave.IsReceived);
                    campaign.Rewards.Add(reward);
                }
            }

            var questionSave = save.PostQuestionSaveModel;
            // A question already passed, or with an unknown code, is not restored.
            if (questionSave != null && !questionSave.IsPassed && service.GameData.Questions.TryGetItem(questionSave.Code ?? string.Empty, out var question))
            {
                campaign.CurrentQuestion = service.CreateQuestion(question, false);
            }

            // A null list means no crown shop was open; offers for unknown cards are dropped, but
            // the shop still reopens.
            if (save.CrownShopOffers != null)
            {
                var offers = save.CrownShopOffers
                    .Where(x => service.GameData.Cards.HasItem(x.CardCode))
                    .Select(x => new CrownShopCardToOffer(service.GameData.Cards.GetItem(x.CardCode), x.CrownPrice, x.IsSold))
                    .ToList();
                service.SetCrownShop(new CrownShop(offers, save.CrownShopChangeCorruptionIsFree));
            }
        }

        private static RewardStateSaveModel ToSave(Reward reward, int key)
        {
            return new RewardStateSaveModel
            {
                RewardCode = reward.RewardCode,
                Key = key,
                OfferedCards = reward.OfferedCards.ToList(),
                SelectedCardCode = reward.SelectedCardCode,
                SelectedCampaignCardId = reward.SelectedCampaignCardId?.ToString(),
                IsReceived = reward.IsReceived
            };
        }

        /// <summary>
        /// Null or malformed text gives null rather than an exception.
        /// </summary>
        private static Guid? ParseId(string id)
        {
            return Guid.TryParse(id ?? string.Empty, out var result) ? result : (Guid?)null;
        }
    }
}
