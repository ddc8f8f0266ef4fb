/*
 * Drives campaigns through the core CampaignService and through the running game, and checks the
 * model, the saved campaign text and the text of the shown scene. Boot points the data path at a
 * per-run temp folder, optionally wipes PlayerPrefs, ends any campaign scope and rebuilds the
 * environment, game data and global scope before starting a new campaign scope; Boot(false) keeps
 * the save, so the new scope restores the campaign from it. The helpers build on one another:
 * StartTestCampaign, TakeStartReward, WinFirstBattle, PassQuestionAndCrownShop and
 * PassActAfterItsFirstStage each expect the campaign where the previous one left it.
 * ContinueInTheGame starts a fresh host on the saved campaign, and the game-driven tests match UI
 * element names and texts in the returned scene text. The state is static (Service, PlayerPrefs,
 * GameDataManager.Instance), so every test starts from StartTestCampaign, directly or through
 * PassTheLastAct.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Services;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Host;
using UnityEngine;
using Utils;
using Xunit;

namespace Bravator.Tests
{
    public class CampaignTests
    {
        /// <summary>
        /// Fraction code both for starting the campaign and for reading the result and the fraction
        /// experience back.
        /// </summary>
        private const string Fraction = "medieval";

        /// <summary>
        /// Expression-bodied, so each read fetches the service from the environment again and sees
        /// the one made by the latest Boot.
        /// </summary>
        internal static CampaignService Service => global::Core.CampaignEnvironment.CampaignService;

        /// <summary>
        /// Computed once per class load with a fresh Guid, so every test in this class shares one
        /// folder that no other run uses.
        /// </summary>
        private static readonly string SavePath = Path.Combine(Path.GetTempPath(), "bravator-campaign-tests-" + System.Guid.NewGuid().ToString("N"));

        private static void Boot(bool clearSaves = true)
        {
            // Set before the environment starts, so what it writes to the persistent data path
            // lands under SavePath.
            Application.persistentDataPath = SavePath;
            if (clearSaves)
            {
                // The campaign save is kept in PlayerPrefs under "Save_Campaign", so wiping them
                // starts without a campaign; Boot(false) skips this so CampaignScope.Start
                // restores the saved one.
                PlayerPrefs.DeleteAll();
            }

            // The old scope is ended before the environment and global scope are rebuilt; Start at
            // the end then runs against the new game data.
            CampaignScope.End();
            ApplicationEnvironment.Start(false, null);
            // One YamlLoader is kept across boots, while a new GameDataManager is built on it each
            // time.
            YamlLoader.Instance ??= new YamlLoader();
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GlobalScope.TryInit(new LocalStorage(), GameDataManager.Instance);
            CampaignScope.Start();
        }

        internal static Campaign StartTestCampaign()
        {
            Boot();
            // Afterwards the campaign holds a single pending start reward, which blocks node
            // activation until taken.
            Service.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, Fraction, "medieval_default", new List<string>(), true);
            return Service.Campaign;
        }

        private static void TakeStartReward(Campaign campaign)
        {
            // Rewards[0] is that start reward, and fireball is one of its four offered cards.
            campaign.Rewards[0].PreSelectCard("spell_fireball");
            Service.RewardFinish();
        }

        internal static ActNode WinFirstBattle(Campaign campaign)
        {
            TakeStartReward(campaign);
            var node = campaign.ActiveAct.Nodes[0][0];
            // Asserted, since activation fails while the start reward is still pending.
            Assert.True(Service.TryActivateNode(node.Id));
            Service.FinishMission(true);
            return node;
        }

        /// <summary>
        /// After the won battle: its reward closed, the question answered with answer 0, that
        /// answer's reward closed and the crown shop closed, leaving stage 0 of the active act
        /// done.
        /// </summary>
        private static Act PassQuestionAndCrownShop(Campaign campaign)
        {
            WinFirstBattle(campaign);
            Service.RewardFinish();
            campaign.CurrentQuestion.FinishQuestion(0);
            Service.RewardFinish();
            Service.CrownShopClosedByUser();
            return campaign.ActiveAct;
        }

        internal static void PassActAfterItsFirstStage(Campaign campaign, Act act, int stageCount = int.MaxValue)
        {
            // Stage 0 is skipped as already passed; Take(stageCount) limits how many later stages
            // run, so stageCount 4 passes stages 1 to 4 and stops before stage 5.
            foreach (var stage in act.Nodes.Skip(1).Take(stageCount))
            {
                Service.TryActivateNode(stage[0].Id);
                Service.FinishMission(true);
                // Whichever kind of node the stage held, only the matching service has an open
                // node, so the null-conditional calls act on it and the others do nothing.
                Service.UpgradeNode?.Skip();
                RewardNodeService.Instance.RewardNode?.Skip();
                // Enchants the first card in the deck with autumnBuff, just to close the enchant
                // node.
                Service.EnchantNode?.EnchantCard(campaign.Cards.Keys.First(), EnchantCode.autumnBuff);
            }

            // Closes the reward left by the last stage.
            Service.RewardFinish();
        }

        // The game started anew, as the host does, on the campaign the core saved; Continue opens its map.
        internal static string ContinueInTheGame()
        {
            // A fresh process, then the script skips the intro, waits, and calls
            // StartOrContinueGame, whose continue path opens the saved campaign's map.
            GameRunTests.FreshProcess();
            Program.Start(new[] { SceneBuilder.MainScene });
            return GameRunTests.Run("frames 10", "click _skipButton", "frames 60", "call SceneStateController.StartOrContinueGame", "frames 60");
        }

        /// <summary>
        /// The raw saved campaign text, searched for values such as "Code: tile_field_2", "Enchant:
        /// summerBuff" or "ActiveActIndex: 1" to prove a step reached the save.
        /// </summary>
        private static string SavedCampaign => PlayerPrefs.GetString("Save_Campaign");

        [Fact]
        public void MapNodesOpenTheirWindowsAndTheStartedRewardNodeIsOfferedAgain()
        {
            PassQuestionAndCrownShop(StartTestCampaign());

            var map = ContinueInTheGame();
            // The two titles are stage 1's two nodes shown side by side.
            Assert.Contains("_leftTitleText [text: \"Event\"]", map);
            Assert.Contains("_rightTitleText [text: \"Objective\"]", map);
            Assert.Contains("_titleText [text: \"Market\"]", GameRunTests.Run("click _activateLeftNodeButton/_button"));
            Assert.Contains("_isSoldSign", GameRunTests.Run("click _shopCardPrefab(Clone)/_cardPrefab/Button"));

            // Backing out of the card select leaves the reward node open, so the map offers it
            // again and the campaign is not finishable.
            map = GameRunTests.Run("click ShopWindow/_closeButton", "click _activateNodeButton/_button", "click CardSelectWindow/_backButton");
            Assert.Contains("_activateNodeButtonText [text: \"Take the reward\"]", map);
            Assert.DoesNotContain("Finish campaign", map);
            map = GameRunTests.Run("click _activateNodeButton/_button", "click _cardPrefab(Clone)/_card/Button");
            Assert.Contains("_activateNodeButtonText [text: \"Upgrade a card\"]", map);
            Assert.Contains("_cardCountText [text: \"18\"]", map);

            GameRunTests.Run("click _activateNodeButton/_button", "click _cardPrefab(Clone)/_card/Button");
            // The upgrade is saved at once under the upgraded card code.
            Assert.Contains("Code: tile_field_2", SavedCampaign);
            map = GameRunTests.Run("click _activateNodeButton/_button", "click _selectEnchantPrefab(Clone)", "click _openSelectCardWindowButtons",
                "click _cardPrefab(Clone)/_card/Button", "click _enchantButton");
            Assert.Contains("Enchant: summerBuff", SavedCampaign);
            Assert.Contains("_activateNodeButtonText [text: \"Open the vault\"]", map);

            var shop = GameRunTests.Run("click _activateNodeButton/_button", "click NotifyWindow/_continueButton", "frames 60");
            Assert.Contains("_descriptionText [text: \"Unlock a cell for corruption and take what it holds.\"]", shop);
            Assert.Contains("_text [text: \"Spend your corruption wisely.\"]", shop);
            // Unlocks the first cell and then selects a card for it; the corruption counter shows
            // 20 / 100 afterwards.
            shop = GameRunTests.Run("click _cellPrefabPrefab(Clone)/_unlockButton", "click _cellPrefabPrefab(Clone)/_selectButton",
                "click _cardPrefab(Clone)/_card/Button");
            Assert.Contains("_corruptionCount [text: \"20 / 100\"]", shop);
            Assert.Contains("_continueButton", shop);
            // The pick is cleared by its button, picked again, and Continue adds it.
            shop = GameRunTests.Run("click _cellPrefabPrefab(Clone)/_clearCardButton");
            Assert.DoesNotContain("_continueButton", shop);
            shop = GameRunTests.Run("click _cellPrefabPrefab(Clone)/_selectButton", "click _cardPrefab(Clone)/_card/Button");
            // The pick is only chosen here: the count stays 18 until Continue, after which the map
            // shows 19.
            Assert.Contains("_cardCountText [text: \"18\"]", shop);
            map = GameRunTests.Run("click UnlockableShopWindow/_continueButton");
            Assert.Contains("_cardCountText [text: \"19\"]", map);
            Assert.Contains("_activateNodeButtonText [text: \"Battle\"]", map);
        }

        /// <summary>
        /// Answer 1 of the question opens a remove-a-card reward; picking a card there and skipping
        /// the rest drops the shown count from 16 to 15.
        /// </summary>
        [Fact]
        public void RemoveCardAnswerRemovesTheChosenCard()
        {
            var campaign = StartTestCampaign();
            WinFirstBattle(campaign);
            Service.RewardFinish();

            Assert.Contains("_title [text: \"The scout\"]", ContinueInTheGame());
            var rewards = GameRunTests.Run("click \"_answerButtons (1)/_button\"");
            Assert.Contains("_titleText [text: \"Remove a card from your deck\"]", rewards);
            Assert.Contains("_cardCountText [text: \"16\"]", rewards);

            var map = GameRunTests.Run("click RewardButtonPrefab(Clone)/_button", "click _cardPrefab(Clone)/_card/Button", "click _rewardWindow/SkipButton");
            Assert.Contains("_cardCountText [text: \"15\"]", map);
        }

        /// <summary>
        /// A passed act shows Continue on the map; pressing it opens act 2's select image and saves
        /// ActiveActIndex 1. Winning the demo-enabled stages then shows the closed last node.
        /// </summary>
        [Fact]
        public void ContinueOnAPassedActOpensTheNextAct()
        {
            var campaign = StartTestCampaign();
            var act = PassQuestionAndCrownShop(campaign);
            PassActAfterItsFirstStage(campaign, act);

            var map = ContinueInTheGame();
            Assert.Contains("_activateNodeButtonText [text: \"Continue\"]", map);
            Assert.DoesNotContain("_inConstruction", map);
            map = GameRunTests.Run("click _activateNodeButton/_button");
            Assert.Contains("Image [image: act_2_select]", map);
            Assert.Contains("ActiveActIndex: 1", SavedCampaign);

            // Its battles before the last one won, the map shows that the last node is closed in the demo.
            foreach (var stage in Service.Campaign.ActiveAct.Nodes.Where(x => x[0].EnabledInDemo))
            {
                Assert.True(Service.TryActivateNode(stage[0].Id));
                Service.FinishMission(true);
                Service.RewardFinish();
                Service.CrownShopClosedByUser();
            }
            Assert.Contains("_inConstruction", ContinueInTheGame());
        }

        [Fact]
        public void PendingStartRewardBlocksTheMapUntilTaken()
        {
            var campaign = StartTestCampaign();
            var firstNode = campaign.ActiveAct.Nodes[0][0];

            // Before the start reward is taken the first node counts as activatable, yet
            // TryActivateNode refuses it.
            Assert.False(campaign.HasFinishedNodes());
            Assert.Single(campaign.Rewards);
            Assert.True(campaign.CanActivateNode(firstNode));
            Assert.False(Service.TryActivateNode(firstNode.Id));

            var reward = campaign.Rewards[0];
            // The start reward offers these four cards in this order.
            Assert.Equal(new[] { "spell_fireball", "card_tower_archer", "card_barracks", "spell_battle_cry" }, reward.CardsToSelect.Select(x => x.CardCode));
            reward.PreSelectCard("card_barracks");
            Assert.True(reward.RewardIsSelected);
            Service.RewardFinish();

            Assert.Empty(campaign.Rewards);
            // Picking one card grows the deck to 18, and only stage 0 is open, not stage 1.
            Assert.Equal(18, campaign.Cards.Count);
            Assert.Contains(campaign.Cards.Values, x => x.CardCode == "card_barracks");
            Assert.True(campaign.CanActivateNode(firstNode));
            Assert.False(campaign.CanActivateNode(campaign.ActiveAct.Nodes[1][0]));
        }

        [Fact]
        public void CrownShopSellsOnlyWhatTheCrownsPayFor()
        {
            var campaign = StartTestCampaign();
            WinFirstBattle(campaign);
            var shop = Service.CrownShop;
            var barracks = shop.OfferedCards.Single(x => x.CardModel.Code == "card_barracks");
            var fireball = shop.OfferedCards.Single(x => x.CardModel.Code == "spell_fireball");
            var cardCount = campaign.Cards.Count;

            // After the first battle the campaign holds 60 crowns: barracks costs more, so nothing
            // changes, while fireball takes 40 (60 to 20) and cannot be sold twice.
            Assert.False(Service.TryBuyCardFromCrownShop(barracks));
            Assert.Equal(60, campaign.CrownsCount);
            Assert.False(barracks.IsSold);

            Assert.True(Service.TryBuyCardFromCrownShop(fireball));
            Assert.Equal(20, campaign.CrownsCount);
            Assert.True(fireball.IsSold);
            Assert.Equal(cardCount + 1, campaign.Cards.Count);
            Assert.False(Service.TryBuyCardFromCrownShop(fireball));

            // The corruption change succeeds once, leaves the crowns at 20 and fails the second
            // time; removing a card fails too with 20 crowns left.
            Assert.True(Service.ChangeCorruptionByCrownShop(25));
            Assert.Equal(20, campaign.CrownsCount);
            Assert.False(Service.ChangeCorruptionByCrownShop(25));
            Assert.False(Service.RemoveCardFromDeckByCrownShop(campaign.Cards.Keys.First()));

            Service.CrownShopClosedByUser();
            // Closing the shop clears it from the service.
            Assert.Null(Service.CrownShop);
        }

        [Fact]
        public void AbandonedRunEndsWithALostResult()
        {
            var campaign = StartTestCampaign();
            WinFirstBattle(campaign);

            // After one won battle the abandoned run is lost with 100 score (100 per won battle,
            // as in the full-game test), no rank and one experience gained, saved for the
            // fraction; the campaign and its save are gone.
            var result = Service.AbandonRun();

            Assert.False(result.IsWin);
            Assert.Equal(Fraction, result.FractionCode);
            Assert.Equal(100, result.Score);
            Assert.Equal(string.Empty, result.Rank);
            Assert.Equal(result.StartExp + 1, result.EndExp);
            Assert.Contains("tile_field", result.UnsealedCardsDuringCampaign);
            Assert.Equal(result.EndExp, GlobalScope.FractionService.GetFractionExperienceCount(Fraction));
            Assert.Null(Service.Campaign);
            Assert.False(new LocalStorage().HasSave(SaveModelCode.Campaign));
        }

        [Fact]
        public void StartedNodesWaitForTheirActionAndTheActEndsOnItsLastNode()
        {
            var campaign = StartTestCampaign();
            var act = PassQuestionAndCrownShop(campaign);
            // Stage 1's first node completes on activation and locks its sibling [1][1].
            Assert.True(Service.TryActivateNode(act.Nodes[1][0].Id));
            Assert.Equal(ActNodeState.Complete, act.Nodes[1][0].State);
            Assert.Equal(ActNodeState.Locked, act.Nodes[1][1].State);

            Assert.True(Service.TryActivateNode(act.Nodes[2][0].Id));
            // Stage 2's node waits as Completable, so stage 3 cannot start; the state survives a
            // Boot(false), and the reward taken on reactivation completes it.
            Assert.Equal(ActNodeState.Completable, act.Nodes[2][0].State);
            Assert.False(Service.TryActivateNode(act.Nodes[3][0].Id));
            Boot(false);
            campaign = Service.Campaign;
            act = campaign.ActiveAct;
            Assert.Equal(ActNodeState.Completable, campaign.ActiveNode.State);
            Assert.True(Service.TryActivateNode(campaign.ActiveNode.Id));
            RewardNodeService.Instance.RewardNode.GetReward("tile_market");
            Assert.Equal(ActNodeState.Complete, act.Nodes[2][0].State);

            Assert.True(Service.TryActivateNode(act.Nodes[3][0].Id));
            Service.UpgradeNode.Skip();
            Assert.True(Service.TryActivateNode(act.Nodes[4][0].Id));
            var card = campaign.Cards.Values.First(x => x.CardCode == "tile_road");
            Service.EnchantNode.EnchantCard(card.Id, EnchantCode.summerBuff);
            Assert.Equal(EnchantCode.summerBuff, card.EnchantCode);
            Assert.True(Service.TryActivateNode(act.Nodes[5][0].Id));
            // The vault node at stage 5 does not pass the act; winning the battle at stage 6 does.
            Assert.False(act.IsPassed);
            Assert.True(Service.TryActivateNode(act.Nodes[6][0].Id));
            Service.FinishMission(true);

            Assert.True(act.IsPassed);
            // Null here, since a later act remains; FinishActiveAct moves on to Acts[1], whose
            // node not enabled in the demo cannot be activated.
            Assert.Null(Service.TryFinishCampaign());
            Service.FinishActiveAct();
            Assert.Same(campaign.Acts[1], campaign.ActiveAct);
            Assert.False(Service.TryActivateNode(campaign.ActiveAct.AllNodes.Single(x => !x.EnabledInDemo).Id));
        }

        [Fact]
        public void ContinueAfterTheQuestionAndARestartFindsTheBattle()
        {
            var campaign = StartTestCampaign();
            var node = PassQuestionAndCrownShop(campaign).Nodes[1][1];
            Assert.True(Service.TryActivateNode(node.Id));
            // Corruption paid after starting the battle node, checked after the restart.
            Service.PayCorruption(10);
            var cards = campaign.Cards.Keys.OrderBy(x => x).ToArray();

            Boot(false);
            var restored = Service.Campaign;

            // The restored save validates, has no open question, keeps the battle node as active
            // and Current, 10 corruption and the same card ids.
            Assert.True(CampaignScope.ValidationSuccess);
            Assert.Null(restored.CurrentQuestion);
            Assert.Equal(node.Id, restored.ActiveNode.Id);
            Assert.Equal(ActNodeState.Current, restored.ActiveNode.State);
            Assert.Equal(10, restored.CorruptionValue);
            Assert.Equal(cards, restored.Cards.Keys.OrderBy(x => x).ToArray());
            Assert.True(Service.TryActivateNode(null));
        }

        [Fact]
        public void RewardsOfOneCodeOfferDifferentCards()
        {
            StartTestCampaign();

            // Five rewards of one code are built directly; their offers joined to strings so they
            // can be compared.
            var offers = Enumerable.Range(0, 5)
                .Select(_ => string.Join(",", new Reward("reward_battle_card", null, null, Service, GameDataManager.Instance, null).OfferedCards))
                .ToList();

            // At least two of the five offer lists must differ; the message lists them all.
            Assert.True(offers.Distinct().Count() > 1, string.Join(" | ", offers));
        }

        [Fact]
        public void UnlockableCellsOpenForCorruptionThenTakeTheChosenCard()
        {
            var campaign = StartTestCampaign();
            var act = PassQuestionAndCrownShop(campaign);
            // Stages 1 to 4 only, so stage 5 is the vault node opened next.
            PassActAfterItsFirstStage(campaign, act, 4);
            Assert.True(Service.TryActivateNode(act.Nodes[5][0].Id));
            var shop = UnlockableShopService.Instance;
            var products = shop.Shop.Products.Values.ToArray();
            // The first product is a card cell, the second an enchant cell that starts locked.
            var card = products[0];
            var enchant = products[1];
            var chosen = campaign.Cards.Values.First(x => x.CardCode == "spell_fireball");
            var count = campaign.Cards.Count;

            Assert.True(enchant.IsLocked);
            Assert.False(shop.Buy(enchant.Id));
            // The card cell opens once for 10 corruption; buying it again fails.
            Assert.True(shop.Buy(card.Id));
            Assert.False(shop.Buy(card.Id));
            Assert.Equal(10, campaign.CorruptionValue);
            Assert.True(card.IsAvailable);
            Assert.False(card.IsFinished);
            // Selecting then deselecting clears the pick; selecting again only records it, so the
            // deck count is unchanged until the reward is granted.
            shop.CardOnProductSelected(card.Id, chosen.CardCode, chosen.Id);
            shop.CardOnProductDeselected(card.Id);
            Assert.False(card.Reward.RewardIsSelected);
            shop.CardOnProductSelected(card.Id, chosen.CardCode, chosen.Id);
            Assert.False(card.IsFinished);
            Assert.Equal(count, campaign.Cards.Count);
            // The window's Continue grants the picks.
            card.Reward.GetReward();
            Assert.True(card.IsFinished);
            Assert.Equal(count + 1, campaign.Cards.Count);

            // With the card cell done the enchant cell opens, raising corruption from 10 to 30,
            // and its reward enchants the chosen fireball with summerBuff.
            Assert.True(shop.Buy(enchant.Id));
            shop.CardOnProductSelected(enchant.Id, chosen.CardCode, chosen.Id);
            enchant.Reward.GetReward();
            Assert.Equal(EnchantCode.summerBuff, chosen.EnchantCode);
            Assert.Equal(30, campaign.CorruptionValue);
        }

        // The last act passed, behind the demo gate.
        private static Campaign PassTheLastAct()
        {
            var campaign = StartTestCampaign();
            // Lifting the demo gate lets every node of the second act be activated.
            GameDataManager.Instance.Settings.IsDemo = false;
            PassActAfterItsFirstStage(campaign, PassQuestionAndCrownShop(campaign));
            Service.FinishActiveAct();
            // Every stage's first node of the next act is won and closed.
            foreach (var stage in campaign.ActiveAct.Nodes)
            {
                Assert.True(Service.TryActivateNode(stage[0].Id));
                Service.FinishMission(true);
                Service.RewardFinish();
                Service.CrownShopClosedByUser();
            }
            return campaign;
        }

        [Fact]
        public void FullGameCampaignIsWonAfterItsLastAct()
        {
            var campaign = PassTheLastAct();

            Assert.True(campaign.CanWin());
            // Counted before finishing, since the result clears the campaign.
            var battles = campaign.AllNodes.Count(x => x.Type == ActNodeType.Battle && x.State == ActNodeState.Complete);
            var result = Service.TryFinishCampaign();

            Assert.True(result.IsWin);
            // Score is 100 per won battle, so seven won battles would give 700; experience rises
            // by the battle count plus two.
            Assert.Equal(battles * 100, result.Score);
            Assert.False(string.IsNullOrEmpty(result.Rank));
            Assert.Equal(GameDataManager.Instance.Missions.GetItem("mission_test_boss").BossCode, result.CampaignResultBossCode);
            Assert.Equal(result.StartExp + battles + 2, result.EndExp);
            Assert.Null(Service.Campaign);
        }

        [Fact]
        public void AWonCampaignIsFinishedFromTheMapItsResultGoesOnToTheMenu()
        {
            // The game started anew on its save (the gate as shipped).
            PassTheLastAct();
            // Continue shows the won campaign; its node leads to the victory screen, then the
            // unsealed cards, the encyclopedia cards and finally the menu.
            var map = ContinueInTheGame();
            Assert.Contains("_title [text: \"The campaign is won\"]", map);
            var result = GameRunTests.Run("click NotifyWindow/_continueButton", "click _activateNodeButton/_button", "frames 180");
            Assert.Contains("_victoryTitle [text: \"Kingdom Victory\"]", result);
            // Continue shows the cards the campaign unsealed, then the encyclopedia's cards, whose back button is the menu's.
            Assert.Contains("_titleText [text: \"New cards\"]", GameRunTests.Run("click Encyclopedia/_continueButton", "frames 30"));
            Assert.Contains("_cardsPagesPrefab", GameRunTests.Run("click CampaignUnsealedCardsWindow/_continueButton", "frames 30"));
            Assert.Contains("_newGameButton", GameRunTests.Run("click Encyclopedia/_backToMenuButton", "frames 180"));
        }

        [Fact]
        public void BrokenCampaignSaveAsksForAReset()
        {
            StartTestCampaign();
            // An unterminated text replaces the save, so the next boot fails validation and leaves
            // no campaign until ResetCampaignSave.
            new LocalStorage().SaveByKey("Save_Campaign", "Acts: [");

            Boot(false);

            Assert.False(CampaignScope.ValidationSuccess);
            Assert.Null(Service.Campaign);
            CampaignScope.ResetCampaignSave();
            Assert.True(CampaignScope.ValidationSuccess);
        }
    }
}
