/*
 * Runs a card-campaign session: it builds acts and nodes from game data, moves the player through
 * node states, manages cards, crowns, corruption, rewards, questions and the crown shop, and
 * writes the whole run to storage after changes. A node goes from Locked to Available, then to
 * Current for battles or Completable for others, then to Complete, and CompleteNode opens the
 * following nodes. Shops, unlockable shops and node card-select processors are built lazily per
 * node and cached. Their ids and keys let CampaignSaver match saved progress back to them through
 * _loadedSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments.Campaign;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Saves;
using Bravator.Core.Domain.Shops;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.Utils;

namespace Bravator.Core.Domain.Services
{
    public class CampaignService : ICampaignService
    {
        /// <summary>
        /// Score added for each completed battle in FinishCampaign.
        /// </summary>
        private const int ScorePerBattle = 100;

        private readonly ILocalStorage _localStorage;
        private readonly IGameDataManager _gameDataManager;
        private readonly CampaignMessenger _messenger;
        /// <summary>
        /// Caches keyed by node id, filled on first request and emptied by ClearCaches when a run
        /// is loaded, started or finished.
        /// </summary>
        private readonly Dictionary<int, NodeCardSelectProcessor> _nodeProcessors = new Dictionary<int, NodeCardSelectProcessor>();
        private readonly Dictionary<int, Shop> _shops = new Dictionary<int, Shop>();
        private readonly Dictionary<int, UnlockableShop> _unlockableShops = new Dictionary<int, UnlockableShop>();
        /// <summary>
        /// The last save written or read; lazy builders take sold, unlocked and reward states from
        /// it, so it must be set before they run.
        /// </summary>
        private CampaignSaveModel _loadedSave;
        /// <summary>
        /// Node id requested while activation was blocked, tried again on the next TryActivateNode
        /// call made without an id.
        /// </summary>
        private int? _targetNodeId;

        public Campaign Campaign { get; private set; }
        internal IGameDataManager GameData => _gameDataManager;
        internal CampaignSaveModel LoadedSave => _loadedSave;
        public CrownShop CrownShop { get; private set; }
        public ActNodeResult LastNodeResult { get; private set; }
        /// <summary>
        /// False after a stored save failed validation or threw while loading.
        /// </summary>
        public bool ValidationSuccess { get; private set; } = true;

        /// <summary>
        /// Null unless the active node is an Upgrade node.
        /// </summary>
        public ICardSelectProcessor UpgradeNode => GetActiveNodeProcessor(ActNodeType.Upgrade);

        public IEnchantProcessor EnchantNode
        {
            get
            {
                var node = Campaign?.ActiveNode;
                // Each read wraps the active Enchant node in a new processor that routes through
                // EnchantNodeCard.
                return node != null && node.Type == ActNodeType.Enchant ? new EnchantNodeProcessor(node, EnchantNodeCard) : null;
            }
        }

        public CampaignService(ILocalStorage localStorage, IGameDataManager gameDataManager, CampaignMessenger messenger)
        {
            _localStorage = localStorage;
            _gameDataManager = gameDataManager;
            _messenger = messenger;
            // Any stored campaign loads here, so Campaign is ready after construction.
            Reload();
        }

        public void Reload()
        {
            // Caches and the loaded save are cleared first so nothing from an earlier run carries
            // into the restored one.
            ClearCaches();
            Campaign = null;
            CrownShop = null;
            ValidationSuccess = true;
            // With no storage or no saved campaign, Campaign stays null and validation still
            // counts as successful.
            if (_localStorage == null || !_localStorage.HasSave(SaveModelCode.Campaign))
            {
                return;
            }

            try
            {
                var save = _localStorage.IsValidSaveModel<CampaignSaveModel>(SaveModelCode.Campaign)
                    ? _localStorage.Load<CampaignSaveModel>(SaveModelCode.Campaign)
                    : null;
                if (save == null)
                {
                    ValidationSuccess = false;
                    return;
                }

                Restore(save);
            }
            catch (Exception e)
            {
                // Any exception during load discards the partial campaign and marks validation
                // failed.
                UnityEngine.Debug.LogError($"CampaignService - Load: invalid campaign save. {e.Message}");
                Campaign = null;
                CrownShop = null;
                ValidationSuccess = false;
            }
        }

        public void StartCampaign(string campaignCode, string fractionCode, string subFractionCode, List<string> cards, bool withStartRewards)
        {
            if (!_gameDataManager.Campaigns.TryGetItem(campaignCode ?? string.Empty, out var campaignModel))
            {
                UnityEngine.Debug.LogError($"CampaignService - StartCampaign: campaign {campaignCode} not found!");
                return;
            }

            ClearCaches();
            CrownShop = null;
            LastNodeResult = null;
            ValidationSuccess = true;
            // A fresh random seed; node seeds are derived from it, and the save stores it so
            // Restore rebuilds the same layout.
            var seed = new Random().Next();
            Campaign = CreateCampaign(campaignModel, fractionCode, subFractionCode, CampaignMode.Normal, seed);
            // The first act opens before cards are added, so its first stage is Available.
            OpenAct(0);
            Campaign.StartExp = GlobalScope.FractionService?.GetFractionExperienceCount(fractionCode) ?? 0;

            // Sub-fraction cards come first, then the given cards, and unknown codes are skipped.
            // Each AddCard saves, and one more save follows the start rewards.
            var startCards = new List<string>();
            if (_gameDataManager.Fractions.TryGetItem(fractionCode ?? string.Empty, out var fraction))
            {
                var subFraction = fraction.SubFractions?.FirstOrDefault(x => x.Code == subFractionCode);
                startCards.AddRange(subFraction?.Cards ?? new List<string>());
            }

            startCards.AddRange(cards ?? new List<string>());
            foreach (var cardCode in startCards.Where(x => _gameDataManager.Cards.HasItem(x)))
            {
                AddCard(cardCode);
            }

            if (withStartRewards)
            {
                foreach (var rewardCode in campaignModel.Rewards ?? new List<string>())
                {
                    AddReward(rewardCode);
                }
            }

            Save();
        }

        public CampaignResult AbandonRun()
        {
            // Abandoning counts as a loss.
            return Campaign == null ? null : FinishCampaign(false);
        }

        public CampaignResult TryFinishCampaign()
        {
            // When the run cannot be won yet, nothing changes and null is returned.
            if (Campaign == null || !Campaign.CanWin())
            {
                return null;
            }

            GlobalScope.StoryProgressService?.Unseal(Campaign.ActiveAct.Model.StoryPartCode);
            return FinishCampaign(true);
        }

        public void FinishActiveAct()
        {
            // Requires a passed act and never advances past the last act.
            if (Campaign == null || !Campaign.ActiveAct.IsPassed || Campaign.ActiveActIndex >= Campaign.Acts.Length - 1)
            {
                return;
            }

            GlobalScope.StoryProgressService?.Unseal(Campaign.ActiveAct.Model.StoryPartCode);
            Campaign.ActiveNode = null;
            Campaign.ActiveActIndex++;
            OpenAct(Campaign.ActiveActIndex);
            Save();
        }

        public bool TryActivateNode(int? nodeId)
        {
            var campaign = Campaign;
            // While there is no campaign, a crown shop is open or a modal is pending, the request
            // is remembered and false returned; a null id keeps the id remembered earlier.
            if (campaign == null || CrownShop != null || campaign.HasPendingModal())
            {
                _targetNodeId = nodeId ?? _targetNodeId;
                return false;
            }

            // A null argument falls back to the remembered id, and the memory is cleared either
            // way.
            nodeId ??= _targetNodeId;
            _targetNodeId = null;
            if (!nodeId.HasValue)
            {
                // With no id at all, the result says whether a battle node is in progress.
                return campaign.ActiveNode != null && campaign.ActiveNode.State == ActNodeState.Current;
            }

            var node = campaign.GetNode(nodeId.Value);
            if (node == null)
            {
                return false;
            }

            // Selecting the active node again succeeds, and a completed one is marked reopened.
            if (node == campaign.ActiveNode)
            {
                if (node.State == ActNodeState.Complete)
                {
                    node.IsReopened = true;
                }

                return true;
            }

            // Demo builds allow only nodes enabled for the demo.
            if (!campaign.CanActivateNode(node) || (_gameDataManager.Settings.IsDemo && !node.EnabledInDemo))
            {
                return false;
            }

            // Choosing a node locks its still-available siblings in the same stage, so one node
            // per stage is taken.
            foreach (var other in campaign.ActiveAct.Nodes[node.StageIndex].Where(x => x != node && x.State == ActNodeState.Available))
            {
                other.State = ActNodeState.Locked;
            }

            campaign.ActiveNode = node;
            // Battles wait for FinishMission and other types wait for their node action, except
            // shops and unlockables, which complete at once.
            node.State = node.Type == ActNodeType.Battle ? ActNodeState.Current : ActNodeState.Completable;
            if (node.Type == ActNodeType.Shop || node.Type == ActNodeType.Unlockable)
            {
                CompleteNode(node);
            }

            Save();
            return true;
        }

        public void FinishMission(bool isWin)
        {
            var node = Campaign?.ActiveNode;
            // Only a battle in progress can finish; repeated or stray calls do nothing.
            if (node == null || node.Type != ActNodeType.Battle || node.State != ActNodeState.Current)
            {
                return;
            }

            if (!isWin)
            {
                // A loss records the result but leaves the node Current and saves nothing.
                LastNodeResult = new ActNodeResult(node, false, Campaign.CorruptionValue, 0, null);
                return;
            }

            var corruptionBefore = Campaign.CorruptionValue;
            var increment = node.Mission?.CorruptionIncrement ?? 0;
            // The increment goes through PayCorruption's clamping, so the reported change can be
            // smaller than the mission's increment.
            PayCorruption(increment);
            if (node.Model.Crowns != 0)
            {
                Campaign.CrownsCount += node.Model.Crowns;
                _messenger?.CrownsCountChanged();
            }

            foreach (var rewardCode in node.Model.Rewards ?? new List<string>())
            {
                AddReward(rewardCode);
            }

            // Battle nodes with crown shop cards open a crown shop whose first corruption change
            // is free; unknown card codes are dropped.
            if (node.Model.CrownShopCards != null && node.Model.CrownShopCards.Count > 0)
            {
                var offers = node.Model.CrownShopCards
                    .Where(x => _gameDataManager.Cards.HasItem(x.Key))
                    .Select(x => new CrownShopCardToOffer(_gameDataManager.Cards.GetItem(x.Key), x.Value, false))
                    .ToList();
                CrownShop = new CrownShop(offers, true);
            }

            // ActiveNode is cleared before completion so the next node can be chosen.
            Campaign.ActiveNode = null;
            CompleteNode(node);
            LastNodeResult = new ActNodeResult(node, true, corruptionBefore, Campaign.CorruptionValue - corruptionBefore, null);
            Save();
        }

        public void PayCorruption(int value)
        {
            if (Campaign == null)
            {
                return;
            }

            // Clamped between 0 and the maximum: at 90 with a maximum of 100, adding 20 gives 100.
            // An unchanged value sends no message and saves nothing.
            var newValue = Math.Max(0, Math.Min(Campaign.MaxCorruptionValue, Campaign.CorruptionValue + value));
            if (newValue == Campaign.CorruptionValue)
            {
                return;
            }

            Campaign.CorruptionValue = newValue;
            _messenger?.Send<IOnCampaignCorruptionValueUpdatedConsumer>(x => x.OnCorruptionValueUpdated());
            Save();
        }

        public CampaignCard AddCard(string cardCode)
        {
            if (Campaign == null || !_gameDataManager.Cards.HasItem(cardCode ?? string.Empty))
            {
                return null;
            }

            // Each call creates a new card instance, so several cards can share one code.
            var card = new CampaignCard(cardCode, _gameDataManager);
            Campaign.Cards.Add(card.Id, card);
            if (GlobalScope.UnsealCard(cardCode))
            {
                Campaign.UnsealedCards.Add(cardCode);
            }

            // An artifact code is added once, however many cards carry it.
            if (!string.IsNullOrEmpty(card.CardModel.ArtifactCode) && !Campaign.Artifacts.Contains(card.CardModel.ArtifactCode))
            {
                Campaign.Artifacts.Add(card.CardModel.ArtifactCode);
                _messenger?.Send<IOnCampaignArtifactAddedConsumer>(x => x.OnArtifactAdded(card.CardModel.ArtifactCode));
            }

            _messenger?.Send<IOnCampaignCardAddedConsumer>(x => x.OnCardAdded());
            Save();
            return card;
        }

        public bool RemoveCard(Guid campaignCardId)
        {
            if (Campaign == null || !Campaign.Cards.TryGetValue(campaignCardId, out var card))
            {
                return false;
            }

            Campaign.Cards.Remove(campaignCardId);
            var artifactCode = card.CardModel.ArtifactCode;
            // The artifact goes only when no remaining card carries the same code.
            if (!string.IsNullOrEmpty(artifactCode) && Campaign.Cards.Values.All(x => x.CardModel.ArtifactCode != artifactCode))
            {
                Campaign.Artifacts.Remove(artifactCode);
                _messenger?.ArtifactRemoved(artifactCode);
            }

            _messenger?.Send<IOnCampaignCardRemovedConsumer>(x => x.OnCardRemoved());
            Save();
            return true;
        }

        public bool UpgradeCard(Guid campaignCardId)
        {
            if (Campaign == null || !Campaign.Cards.TryGetValue(campaignCardId, out var card) || !card.TryUpgrade())
            {
                return false;
            }

            // The card's code after TryUpgrade is checked for unsealing and recorded for the run.
            if (GlobalScope.UnsealCard(card.CardCode))
            {
                Campaign.UnsealedCards.Add(card.CardCode);
            }

            Save();
            return true;
        }

        public bool EnchantCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            if (Campaign == null || !Campaign.Cards.TryGetValue(campaignCardId, out var card)
                                 || !EnchantHelper.CanEnchant(card, enchantCode, out _))
            {
                return false;
            }

            card.Enchant(enchantCode);
            Save();
            return true;
        }

        public bool TryBuyCardFromCrownShop(CrownShopCardToOffer offer)
        {
            // The offer must belong to the open crown shop, be unsold and be affordable.
            if (Campaign == null || CrownShop == null || offer == null || !CrownShop.OfferedCards.Contains(offer)
                || offer.IsSold || Campaign.CrownsCount < offer.CrownPrice)
            {
                return false;
            }

            // Crowns are spent and the offer is marked sold before AddCard, so AddCard's save
            // already includes both.
            SpendCrowns(offer.CrownPrice);
            offer.IsSold = true;
            AddCard(offer.CardModel.Code);
            Save();
            return true;
        }

        public bool RemoveCardFromDeckByCrownShop(Guid campaignCardId)
        {
            var cost = _gameDataManager.Settings.RemoveCardFromDeckCrownsCost;
            if (Campaign == null || CrownShop == null || Campaign.CrownsCount < cost || !Campaign.Cards.ContainsKey(campaignCardId))
            {
                return false;
            }

            // RemoveCard does the saving.
            SpendCrowns(cost);
            RemoveCard(campaignCardId);
            return true;
        }

        public bool ChangeCorruptionByCrownShop(int value)
        {
            if (Campaign == null || CrownShop == null)
            {
                return false;
            }

            // The first change in a shop opened after a battle is free; any change clears the
            // flag, so later ones cost the default price.
            var cost = CrownShop.ChangeCorruptionIsFree ? 0 : _gameDataManager.Settings.DefaultChangeCorruptionCrownsCost;
            var newValue = Campaign.CorruptionValue + value;
            // Rejected unless the whole change fits the range: at 5, a value of -6 fails instead
            // of being clamped to 0, and a zero change is refused.
            if (Campaign.CrownsCount < cost || value == 0 || newValue < 0 || newValue > Campaign.MaxCorruptionValue)
            {
                return false;
            }

            SpendCrowns(cost);
            CrownShop.ChangeCorruptionIsFree = false;
            PayCorruption(value);
            Save();
            return true;
        }

        public void CrownShopClosedByUser()
        {
            if (CrownShop == null)
            {
                return;
            }

            CrownShop = null;
            Save();
        }

        public void RewardFinish()
        {
            if (Campaign == null)
            {
                return;
            }

            // Each pending reward is granted while iterating a copy, then the list is emptied.
            foreach (var reward in Campaign.Rewards.ToArray())
            {
                reward.GetReward();
            }

            Campaign.Rewards.Clear();
            Save();
        }

        public Shop GetShop(ActNode node)
        {
            if (!_shops.TryGetValue(node.Id, out var shop))
            {
                // Sold flags come from the last save. A product id is node id * 1000 plus its
                // position in ShopCards, and unknown cards still advance the position, so ids keep
                // matching the saved ones.
                var sold = _loadedSave?.SoldProducts ?? new List<int>();
                var products = new Dictionary<int, Product>();
                var index = 0;
                foreach (var pair in node.Model.ShopCards ?? new Dictionary<string, int>())
                {
                    if (_gameDataManager.Cards.TryGetItem(pair.Key, out var cardModel))
                    {
                        var id = node.Id * 1000 + index;
                        products[id] = new Product(id, cardModel, pair.Value, sold.Contains(id));
                    }

                    index++;
                }

                shop = new Shop(node.Model, products);
                _shops[node.Id] = shop;
            }

            return shop;
        }

        public UnlockableShop GetUnlockableShop(ActNode node)
        {
            if (!_unlockableShops.TryGetValue(node.Id, out var shop))
            {
                var unlocked = _loadedSave?.UnlockedProducts ?? new List<int>();
                var products = new Dictionary<int, IUnlockableProduct>();
                var codes = node.Model.Rewards ?? new List<string>();
                for (var i = 0; i < codes.Count; i++)
                {
                    if (!_gameDataManager.Rewards.TryGetItem(codes[i], out var model))
                    {
                        continue;
                    }

                    var id = node.Id * 1000 + i;
                    // Each product reward gets seed node.Seed + i and key id, so a saved state
                    // with that key is restored.
                    var reward = CreateNodeReward(model, node.Seed + i, id);
                    // Enchant rewards use the enchant product type, and all other types use the
                    // plain one.
                    products[id] = model.RewardTypeCode == RewardTypeCode.Enchant
                        ? new EnchantUnlockableProduct(id, reward, Campaign, unlocked.Contains(id))
                        : new UnlockableProduct(id, reward, Campaign, unlocked.Contains(id));
                }

                shop = new UnlockableShop(node.Model, products);
                _unlockableShops[node.Id] = shop;
            }

            return shop;
        }

        public NodeCardSelectProcessor GetNodeProcessor(ActNode node)
        {
            if (!_nodeProcessors.TryGetValue(node.Id, out var processor))
            {
                // A reward model is built from the node itself: Upgrade nodes pick a deck card to
                // upgrade, and others offer cards from the node's list.
                var model = new RewardModel
                {
                    Code = node.Code,
                    RewardTypeCode = node.Type == ActNodeType.Upgrade ? RewardTypeCode.UpgradeCampaignCard : RewardTypeCode.Card,
                    Cards = node.Model.Cards
                };
                // The key -(nodeId + 1) stays negative and apart from product ids even for node 0,
                // which gets -1.
                var reward = CreateNodeReward(model, node.Seed, -(node.Id + 1));
                // A completed node's reward is skipped.
                if (node.State == ActNodeState.Complete)
                {
                    reward.Skip();
                }

                // Finishing the processor's action completes the node through OnNodeActionDone.
                processor = new NodeCardSelectProcessor(node, reward, () => OnNodeActionDone(node));
                _nodeProcessors[node.Id] = processor;
            }

            return processor;
        }

        public void Save()
        {
            if (_localStorage == null)
            {
                return;
            }

            if (Campaign == null)
            {
                // Without a campaign, the stored save is cleared.
                _localStorage.Clear(SaveModelCode.Campaign);
                return;
            }

            // _loadedSave becomes the new snapshot, so later lazy builds read the latest state.
            _loadedSave = CampaignSaver.Create(this);
            _localStorage.Save(SaveModelCode.Campaign, _loadedSave);
        }

        internal IEnumerable<Reward> GetStatefulRewards(out List<int> keys)
        {
            keys = new List<int>();
            var result = new List<Reward>();
            foreach (var pair in _nodeProcessors)
            {
                keys.Add(-(pair.Key + 1));
                result.Add(pair.Value.Reward);
            }

            foreach (var product in _unlockableShops.Values.SelectMany(x => x.Products.Values))
            {
                keys.Add(product.Id);
                // Unlockable product rewards are cast back to Reward for saving.
                result.Add((Reward)product.Reward);
            }

            return result;
        }

        internal IEnumerable<int> GetSoldProducts()
        {
            var sold = _shops.Values.SelectMany(x => x.Products.Values).Where(x => x.IsSold).Select(x => x.Id);
            // Shops built this session report their own sold ids, and saved ids of shops not yet
            // built are kept by dividing the id by 1000 to find the node: id 3002 is kept while
            // node 3's shop is unbuilt.
            return sold.Concat((_loadedSave?.SoldProducts ?? new List<int>()).Where(x => !_shops.ContainsKey(x / 1000))).Distinct();
        }

        internal IEnumerable<int> GetUnlockedProducts()
        {
            // Same scheme as GetSoldProducts; only products that are UnlockableProduct are checked
            // for the unlocked flag.
            var unlocked = _unlockableShops.Values.SelectMany(x => x.Products.Values).OfType<UnlockableProduct>().Where(x => x.IsUnlocked).Select(x => x.Id);
            return unlocked.Concat((_loadedSave?.UnlockedProducts ?? new List<int>()).Where(x => !_unlockableShops.ContainsKey(x / 1000))).Distinct();
        }

        internal void SetCrownShop(CrownShop crownShop)
        {
            CrownShop = crownShop;
        }

        internal Campaign CreateCampaign(CampaignModel campaignModel, string fractionCode, string subFractionCode, CampaignMode mode, int seed)
        {
            var acts = new List<Act>();
            // Node ids count up across all acts, so each is unique in the campaign, and each
            // node's seed is the campaign seed plus its id.
            var nodeId = 0;
            var actCodes = campaignModel.Acts ?? new List<string>();
            for (var actIndex = 0; actIndex < actCodes.Count; actIndex++)
            {
                var actModel = _gameDataManager.Acts.GetItem(actCodes[actIndex]);
                var nodes = new List<ActNode>();
                foreach (var nodeModel in actModel.Nodes ?? new List<ActNodeModel>())
                {
                    MissionModel missionModel = null;
                    if (!string.IsNullOrEmpty(nodeModel.MissionCode))
                    {
                        // A mission code missing from game data leaves missionModel null.
                        _gameDataManager.Missions.TryGetItem(nodeModel.MissionCode, out missionModel);
                    }

                    nodes.Add(new ActNode(nodeId, actIndex, nodeModel, missionModel, seed + nodeId, x => new Mission(x, _gameDataManager)));
                    nodeId++;
                }

                acts.Add(new Act(actIndex, actModel, nodes));
            }

            var maxCorruption = _gameDataManager.Settings.MaxCorruptionValue;
            var campaign = new Campaign(campaignModel.Code, fractionCode, subFractionCode, mode, seed, acts.ToArray(), maxCorruption,
                _gameDataManager.CorruptionLevels.Count);
            // The campaign calls back into AddPostQuestion to set a pending question.
            campaign.PostQuestionAdder = AddPostQuestion;
            campaign.ArtifactModels = _gameDataManager.Artifacts;
            return campaign;
        }

        internal void Restore(CampaignSaveModel save)
        {
            // Saves without a campaign code fall back to the first campaign of the saved fraction.
            var campaignModel = string.IsNullOrEmpty(save.CampaignCode)
                ? _gameDataManager.Campaigns.Values.First(x => x.FractionCode == save.FractionCode)
                : _gameDataManager.Campaigns.GetItem(save.CampaignCode);
            Campaign = CreateCampaign(campaignModel, save.FractionCode, save.SubFractionCode, save.CampaignMode, save.Seed);
            // _loadedSave is set before CampaignSaver.Restore and later lazy builds, so they read
            // this save's states.
            _loadedSave = save;
            CampaignSaver.Restore(this, Campaign, save);
            // If every node in the active act is Locked, the act's first stage opens as it does on
            // a fresh start.
            if (Campaign.ActiveAct.AllNodes.All(x => x.State == ActNodeState.Locked))
            {
                OpenAct(Campaign.ActiveActIndex);
            }
        }

        internal Reward AddReward(string rewardCode)
        {
            if (Campaign == null || !_gameDataManager.Rewards.TryGetItem(rewardCode ?? string.Empty, out var model))
            {
                return null;
            }

            // Campaign-level rewards get no preset offered cards.
            var reward = new Reward(model, null, null, this, _gameDataManager, null);
            Campaign.Rewards.Add(reward);
            return reward;
        }

        internal Reward CreateReward(string rewardCode, string[] offeredCards)
        {
            return _gameDataManager.Rewards.TryGetItem(rewardCode ?? string.Empty, out var model)
                ? new Reward(model, null, null, this, _gameDataManager, offeredCards)
                : null;
        }

        internal CampaignQuestion CreateQuestion(QuestionModel model, bool isPassed)
        {
            var answers = (model.Answers ?? new List<string>())
                .Select(x => CreateReward(x, null))
                .Where(x => x != null)
                .Select(x => new CampaignAnswer(x))
                .ToArray();
            return new CampaignQuestion(model, answers, isPassed, OnQuestionFinished);
        }

        private Reward CreateNodeReward(RewardModel model, int seed, int key)
        {
            // Rewards that pick a card from the deck get no offers; others get offers built from
            // the fraction and the given seed.
            var offeredCards = RewardHelper.SelectsDeckCard(model.RewardTypeCode)
                ? null
                : RewardHelper.GetOfferedCards(model, Campaign.FractionCode, _gameDataManager, seed);
            var reward = new Reward(model, null, null, this, _gameDataManager, offeredCards);
            // A saved state with the same key restores the selection and the received flag.
            var state = _loadedSave?.NodeRewards?.FirstOrDefault(x => x.Key == key);
            if (state != null)
            {
                reward.Restore(state.SelectedCardCode,
                    Guid.TryParse(state.SelectedCampaignCardId ?? string.Empty, out var id) ? id : (Guid?)null,
                    state.IsReceived);
            }

            return reward;
        }

        private void AddPostQuestion(QuestionModel model)
        {
            if (Campaign == null || model == null)
            {
                return;
            }

            Campaign.CurrentQuestion = CreateQuestion(model, false);
            Save();
        }

        private void OnQuestionFinished(CampaignQuestion question, CampaignAnswer answer)
        {
            // Answers to a question that is no longer current are ignored.
            if (Campaign == null || Campaign.CurrentQuestion != question)
            {
                return;
            }

            // The chosen answer's reward joins the pending rewards that RewardFinish grants.
            Campaign.Rewards.Add(answer.Reward);
            Campaign.CurrentQuestion = null;
            Save();
        }

        private ICardSelectProcessor GetActiveNodeProcessor(ActNodeType type)
        {
            var node = Campaign?.ActiveNode;
            return node != null && node.Type == type ? GetNodeProcessor(node) : null;
        }

        private bool EnchantNodeCard(Guid campaignCardId, EnchantCode enchantCode)
        {
            var node = Campaign?.ActiveNode;
            // Only a Completable Enchant node accepts an enchant, and the node completes only when
            // the enchant succeeded.
            if (node == null || node.Type != ActNodeType.Enchant || node.State != ActNodeState.Completable
                || !EnchantCard(campaignCardId, enchantCode))
            {
                return false;
            }

            OnNodeActionDone(node);
            return true;
        }

        private void OnNodeActionDone(ActNode node)
        {
            // Only Completable nodes complete here, so repeated actions do nothing.
            if (Campaign == null || node.State != ActNodeState.Completable)
            {
                return;
            }

            CompleteNode(node);
            Save();
        }

        private void CompleteNode(ActNode node)
        {
            node.State = ActNodeState.Complete;
            // Only Locked successors open; successors in other states keep their state.
            foreach (var next in node.NextNodes.Where(x => x.State == ActNodeState.Locked))
            {
                next.State = ActNodeState.Available;
            }

            // A node with a known question code sets it as the current question, replacing any
            // earlier one.
            if (!string.IsNullOrEmpty(node.Model.QuestionCode) && _gameDataManager.Questions.TryGetItem(node.Model.QuestionCode, out var question))
            {
                Campaign.CurrentQuestion = CreateQuestion(question, false);
            }

            _messenger?.Invoke(new ActNodeFinishedEventArgs());
        }

        private void OpenAct(int actIndex)
        {
            var act = Campaign.Acts[actIndex];
            if (act.Nodes.Length == 0)
            {
                return;
            }

            // Only the first stage of the act opens.
            foreach (var node in act.Nodes[0].Where(x => x.State == ActNodeState.Locked))
            {
                node.State = ActNodeState.Available;
            }
        }

        private void SpendCrowns(int crowns)
        {
            // Callers check the balance first; a zero cost sends no message.
            if (crowns == 0)
            {
                return;
            }

            Campaign.CrownsCount -= crowns;
            _messenger?.CrownsCountChanged();
        }

        private CampaignResult FinishCampaign(bool isWin)
        {
            var campaign = Campaign;
            // Experience is one per completed battle plus the number of acts on a win: 5 battles
            // over 3 acts gives 8 on a win and 5 on a loss.
            var battles = campaign.AllNodes.Where(x => x.Type == ActNodeType.Battle && x.State == ActNodeState.Complete).ToList();
            var experience = battles.Count + (isWin ? campaign.Acts.Length : 0);
            var startExp = campaign.StartExp;
            GlobalScope.FractionService?.UpdateFractionsOnCampaignFinished(campaign.FractionCode, experience);
            // Score is 100 per completed battle plus the number of bravators killed.
            var score = battles.Count * ScorePerBattle + campaign.Statistic.BravatorKilled;
            // Rank is the corruption level plus one, as text, and losses get an empty rank.
            var rank = isWin
                ? (CorruptionHelper.GetCorruptionLevel(campaign.CorruptionValue, campaign.MaxCorruptionValue, _gameDataManager.CorruptionLevels.Count) + 1).ToString()
                : string.Empty;
            // The last completed battle whose mission has a boss code names the boss.
            var bossCode = battles.Select(x => x.MissionModel?.BossCode).LastOrDefault(x => !string.IsNullOrEmpty(x));
            var result = new CampaignResult(isWin, campaign.FractionCode, score, rank, startExp, startExp + experience, bossCode,
                campaign.Statistic, new HashSet<string>(campaign.UnsealedCards));

            // The run is dropped from memory and storage before consumers hear that it finished.
            Campaign = null;
            CrownShop = null;
            ClearCaches();
            _localStorage?.Clear(SaveModelCode.Campaign);
            _messenger?.Send<IOnCampaignFinishedConsumer>(x => x.OnCampaignFinished());
            return result;
        }

        private void ClearCaches()
        {
            _nodeProcessors.Clear();
            _shops.Clear();
            _unlockableShops.Clear();
            // Dropping _loadedSave means later lazy builds find no saved states.
            _loadedSave = null;
        }
    }
}
