/*
 * Offers cards for a reward, lets the player preselect one, and then grants it once through the
 * campaign service, saving the campaign afterwards. Offered cards come from the caller. Otherwise
 * they are empty for reward types that pick an existing deck card, or are generated from the
 * campaign's faction and next reward seed. GetReward applies the effect by reward type: removal,
 * upgrade and enchant act on the selected campaign card, and every other type adds the selected
 * card code to the campaign and the draw deck. Restore reloads selection and received state
 * without side effects.
 */
using System;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class Reward : IReward
    {
        private readonly IPlayerDeckService _playerDeckService;
        private readonly ICampaignService _campaignService;
        private readonly IGameDataManager _gameDataManager;

        public RewardModel Model { get; }
        public string RewardCode => Model.Code;
        public RewardTypeCode RewardTypeCode => Model.RewardTypeCode;
        public string[] OfferedCards { get; }
        public bool RewardIsSelected => !string.IsNullOrEmpty(SelectedCardCode);
        public bool IsReceived { get; private set; }
        public Guid? SelectedCampaignCardId { get; private set; }
        public string SelectedCardCode { get; private set; }
        public EnchantCode Enchant { get; set; }

        /// <summary>
        /// Falls back to a key built from the type name when the reward type has no data entry.
        /// </summary>
        public string CardSelectActionTranslation => _gameDataManager.RewardTypes.TryGetItem(RewardTypeCode, out var type)
            ? type.ActionTranslation
            : "Reward" + RewardTypeCode + "Action";

        public string CardSelectActionIcon => _gameDataManager.RewardTypes.TryGetItem(RewardTypeCode, out var type) ? type.Image : null;

        public SelectableCard[] CardsToSelect => RewardHelper.GetCardsToSelect(RewardTypeCode, OfferedCards, null, _campaignService, _gameDataManager);

        /// <summary>
        /// Only SelectCardOpportunity rewards use banning mode; every other type selects a single
        /// card.
        /// </summary>
        public RewardCardSelectMode SelectMode => RewardTypeCode == RewardTypeCode.SelectCardOpportunity
            ? RewardCardSelectMode.SingleBanning
            : RewardCardSelectMode.SingleSelection;

        public int SkipCorruptionPrice => 0;

        public Reward(string rewardCode, IPlayerDeckService playerDeckService, IMissionDataManager missionDataManager,
            ICampaignService campaignService, IGameDataManager gameDataManager, string[] offeredCards)
            : this(gameDataManager.Rewards.GetItem(rewardCode), playerDeckService, missionDataManager, campaignService, gameDataManager, offeredCards)
        {
        }

        public Reward(RewardModel model, IPlayerDeckService playerDeckService, IMissionDataManager missionDataManager,
            ICampaignService campaignService, IGameDataManager gameDataManager, string[] offeredCards)
        {
            Model = model;
            _playerDeckService = playerDeckService;
            _campaignService = campaignService;
            _gameDataManager = gameDataManager;
            // The model's first enchant becomes the default. A null or empty enchant list gives
            // EnchantCode.None.
            Enchant = model.Enchants != null && model.Enchants.Count > 0 ? model.Enchants[0] : EnchantCode.None;
            // NextRewardSeed is called only when cards must be generated, not when the caller
            // passes offered cards or the type selects a deck card. Without a campaign, the
            // faction is null and the seed is 0.
            OfferedCards = offeredCards ?? (RewardHelper.SelectsDeckCard(model.RewardTypeCode)
                ? new string[0]
                : RewardHelper.GetOfferedCards(model, campaignService?.Campaign?.FractionCode, gameDataManager,
                    campaignService?.Campaign?.NextRewardSeed() ?? 0));
        }

        public void PreSelectCard(string cardCode, Guid? campaignCardId = null)
        {
            if (IsReceived)
            {
                return;
            }

            SelectedCardCode = cardCode;
            // The campaign card id is kept only for types that select a deck card. Other types
            // clear it, so their effect depends on the card code alone.
            SelectedCampaignCardId = RewardHelper.SelectsDeckCard(RewardTypeCode) ? campaignCardId : null;
        }

        public void GetReward(string cardCode, Guid? campaignCardId = null)
        {
            // The passed card replaces any earlier preselection unless the reward is already
            // received.
            PreSelectCard(cardCode, campaignCardId);
            GetReward();
        }

        public void GetReward()
        {
            // With no selection or no loaded campaign nothing happens, and IsReceived stays false,
            // so the call can succeed later.
            if (IsReceived || !RewardIsSelected || _campaignService?.Campaign == null)
            {
                return;
            }

            // Marked received before the effect runs. The reward therefore counts as received even
            // when a branch below changes nothing, such as a removal without a campaign card id.
            IsReceived = true;
            switch (RewardTypeCode)
            {
                case RewardTypeCode.RemoveCard:
                case RewardTypeCode.RemoveCampaignCard:
                    if (SelectedCampaignCardId.HasValue)
                        _campaignService.RemoveCard(SelectedCampaignCardId.Value);
                    break;
                case RewardTypeCode.UpgradeCampaignCard:
                    if (SelectedCampaignCardId.HasValue)
                        _campaignService.UpgradeCard(SelectedCampaignCardId.Value);
                    break;
                case RewardTypeCode.Enchant:
                case RewardTypeCode.Alchemy:
                    // Enchanting needs both a campaign card id and an enchant other than None.
                    if (SelectedCampaignCardId.HasValue && Enchant != EnchantCode.None)
                        _campaignService.EnchantCard(SelectedCampaignCardId.Value, Enchant);
                    break;
                default:
                    // The card goes to the campaign first. The draw deck is updated only when a
                    // deck service was supplied.
                    _campaignService.AddCard(SelectedCardCode);
                    _playerDeckService?.AddCardToDrawDeck(SelectedCardCode, true, null);
                    break;
            }

            // Saves after every granted reward, whichever branch ran.
            _campaignService.Save();
        }

        public void EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            if (IsReceived || enchantCode == EnchantCode.None)
            {
                return;
            }

            // The chosen enchant replaces the model's default before the grant is attempted.
            Enchant = enchantCode;
            // An unknown id or a missing campaign yields a null card code. GetReward then stops at
            // the selection check, so the reward stays unreceived, although Enchant has already
            // changed.
            var card = _campaignService?.Campaign != null && _campaignService.Campaign.Cards.TryGetValue(campaignCardId, out var campaignCard)
                ? campaignCard
                : null;
            GetReward(card?.CardCode, campaignCardId);
        }

        public void Skip()
        {
            // Skipping marks the reward received without any campaign change or save, even if it
            // was already received.
            IsReceived = true;
        }

        /// <summary>
        /// Sets the state directly, bypassing the received check, the reward effects and the save.
        /// </summary>
        internal void Restore(string selectedCardCode, Guid? selectedCampaignCardId, bool isReceived)
        {
            SelectedCardCode = selectedCardCode;
            SelectedCampaignCardId = selectedCampaignCardId;
            IsReceived = isReceived;
        }
    }
}
