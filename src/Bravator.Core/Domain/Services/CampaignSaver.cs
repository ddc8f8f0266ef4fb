using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Saves;
using Bravator.Core.Domain.Shops;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Services
{
    public static class CampaignSaver
    {
        public static CampaignSaveModel Create(CampaignService service)
        {
            var campaign = service.Campaign;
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
                Nodes = campaign.AllNodes.Select(x => new NodeSaveModel { Id = x.Id, State = x.State, IsReopened = x.IsReopened }).ToList(),
                Cards = campaign.Cards.Values.Select(x => new CampaignCardSaveModel
                {
                    Id = x.Id.ToString(),
                    Code = x.CardCode,
                    Enchant = x.EnchantCode,
                    UseCountLeft = x.RememberUseCountDuringCampaign ? x.UseCountLeft : null
                }).ToList(),
                Rewards = campaign.Rewards.OfType<Reward>().Select(x => ToSave(x, 0)).ToList(),
                QuestionCode = campaign.CurrentQuestion?.Code,
                QuestionPassed = campaign.CurrentQuestion?.IsPassed ?? false,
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

            var rewards = service.GetStatefulRewards(out var keys).ToList();
            for (var i = 0; i < rewards.Count; i++)
            {
                save.NodeRewards.Add(ToSave(rewards[i], keys[i]));
            }

            save.NodeRewards.AddRange((service.LoadedSave?.NodeRewards ?? new List<RewardStateSaveModel>()).Where(x => !keys.Contains(x.Key)));

            return save;
        }

        public static void Restore(CampaignService service, Campaign campaign, CampaignSaveModel save)
        {
            campaign.ActiveActIndex = Math.Max(0, Math.Min(save.ActiveActIndex, campaign.Acts.Length - 1));
            foreach (var nodeSave in save.Nodes ?? new List<NodeSaveModel>())
            {
                var node = campaign.GetNode(nodeSave.Id);
                if (node != null)
                {
                    node.State = nodeSave.State;
                    node.IsReopened = nodeSave.IsReopened;
                }
            }

            campaign.ActiveNode = save.ActiveNodeId >= 0 ? campaign.GetNode(save.ActiveNodeId) : null;
            campaign.CrownsCount = save.CrownsCount;
            campaign.CorruptionValue = save.CorruptionValue;
            campaign.StartExp = save.StartExp;
            campaign.RewardOffersCount = save.RewardOffersCount;
            campaign.Statistic = save.Statistic ?? new CampaignStatistic();
            campaign.Ascensions = (save.Ascensions ?? new List<string>()).ToArray();
            campaign.Artifacts.AddRange(save.Artifacts ?? new List<string>());
            foreach (var code in save.UnsealedCards ?? new List<string>())
            {
                campaign.UnsealedCards.Add(code);
            }

            foreach (var cardSave in save.Cards ?? new List<CampaignCardSaveModel>())
            {
                var card = new CampaignCard(Guid.Parse(cardSave.Id), cardSave.Code, service.GameData);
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
                var reward = service.CreateReward(rewardSave.Code, rewardSave.OfferedCards?.ToArray());
                if (reward != null)
                {
                    reward.Restore(rewardSave.SelectedCardCode, ParseId(rewardSave.SelectedCampaignCardId), rewardSave.IsReceived);
                    campaign.Rewards.Add(reward);
                }
            }

            if (!string.IsNullOrEmpty(save.QuestionCode) && service.GameData.Questions.TryGetItem(save.QuestionCode, out var question))
            {
                campaign.CurrentQuestion = service.CreateQuestion(question, save.QuestionPassed);
            }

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
                Code = reward.RewardCode,
                Key = key,
                OfferedCards = reward.OfferedCards.ToList(),
                SelectedCardCode = reward.SelectedCardCode,
                SelectedCampaignCardId = reward.SelectedCampaignCardId?.ToString(),
                IsReceived = reward.IsReceived
            };
        }

        private static Guid? ParseId(string id)
        {
            return Guid.TryParse(id ?? string.Empty, out var result) ? result : (Guid?)null;
        }
    }
}
