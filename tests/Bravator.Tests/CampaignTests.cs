using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Services;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using UnityEngine;
using Utils;
using Xunit;

namespace Bravator.Tests
{
    public class CampaignTests
    {
        private const string Fraction = "medieval";

        private static CampaignService Service => global::Core.CampaignEnvironment.CampaignService;

        private static readonly string SavePath = Path.Combine(Path.GetTempPath(), "bravator-campaign-tests");

        private static void Boot(bool clearSaves = true)
        {
            Application.persistentDataPath = SavePath;
            if (clearSaves)
            {
                PlayerPrefs.DeleteAll();
            }

            CampaignScope.End();
            ApplicationEnvironment.Start(false, null);
            YamlLoader.Instance ??= new YamlLoader();
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GlobalScope.TryInit(new LocalStorage(), GameDataManager.Instance);
            CampaignScope.Start();
        }

        private static Campaign StartTestCampaign()
        {
            Boot();
            Service.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, Fraction, "medieval_default", new List<string>(), true);
            return Service.Campaign;
        }

        private static void TakeStartReward(Campaign campaign)
        {
            campaign.Rewards[0].PreSelectCard("spell_fireball");
            Service.RewardFinish();
        }

        private static ActNode WinFirstBattle(Campaign campaign)
        {
            TakeStartReward(campaign);
            var node = campaign.ActiveAct.Nodes[0][0];
            Assert.True(Service.TryActivateNode(node.Id));
            Service.FinishMission(true);
            return node;
        }

        [Fact]
        public void StartedTestCampaignShowsItsActMap()
        {
            var campaign = StartTestCampaign();

            Assert.Equal(2, campaign.Acts.Length);
            Assert.Same(campaign.Acts[0], campaign.ActiveAct);
            Assert.Equal(new[] { "act_test_1_node_1" }, campaign.ActiveAct.Nodes[0].Select(x => x.Code));
            Assert.Equal(new[] { "act_test_1_node_2" }, campaign.ActiveAct.Nodes[1].Select(x => x.Code));
            Assert.Equal(ActNodeState.Available, campaign.ActiveAct.Nodes[0][0].State);
            Assert.Equal(ActNodeState.Locked, campaign.ActiveAct.Nodes[1][0].State);
            Assert.Null(campaign.ActiveNode);
            Assert.Equal(8, campaign.Cards.Count);
            Assert.True(GlobalScope.FractionCardsProgressService.NeedsReveal("tile_field"));
        }

        [Fact]
        public void PendingStartRewardBlocksTheMapUntilTaken()
        {
            var campaign = StartTestCampaign();
            var firstNode = campaign.ActiveAct.Nodes[0][0];

            Assert.False(campaign.HasFinishedNodes());
            Assert.Single(campaign.Rewards);
            Assert.True(campaign.CanActivateNode(firstNode));
            Assert.False(Service.TryActivateNode(firstNode.Id));

            var reward = campaign.Rewards[0];
            Assert.Equal(new[] { "spell_fireball", "card_tower_archer", "card_barracks" }, reward.CardsToSelect.Select(x => x.CardCode));
            reward.PreSelectCard("card_barracks");
            Assert.True(reward.RewardIsSelected);
            Service.RewardFinish();

            Assert.Empty(campaign.Rewards);
            Assert.Equal(9, campaign.Cards.Count);
            Assert.Contains(campaign.Cards.Values, x => x.CardCode == "card_barracks");
            Assert.True(campaign.CanActivateNode(firstNode));
            Assert.False(campaign.CanActivateNode(campaign.ActiveAct.Nodes[1][0]));
        }

        [Fact]
        public void ActivatedBattleNodeIsCurrentAndItsWinOpensTheNextNode()
        {
            var campaign = StartTestCampaign();
            TakeStartReward(campaign);
            var node = campaign.ActiveAct.Nodes[0][0];

            Assert.True(Service.TryActivateNode(node.Id));

            Assert.Same(node, campaign.ActiveNode);
            Assert.Equal(ActNodeState.Current, node.State);
            Assert.True(Service.TryActivateNode(null));

            Service.FinishMission(true);

            Assert.Null(campaign.ActiveNode);
            Assert.Equal(ActNodeState.Complete, node.State);
            Assert.Equal(ActNodeState.Available, campaign.ActiveAct.Nodes[1][0].State);
            Assert.Equal(60, campaign.CrownsCount);
            Assert.True(Service.LastNodeResult.IsWin);
            Assert.False(Service.LastNodeResult.IsCampaignFinished);
            Assert.Single(campaign.Rewards);
            Assert.Equal(3, campaign.Rewards[0].CardsToSelect.Length);
        }

        [Fact]
        public void AnsweredQuestionGivesTheAnswersReward()
        {
            var campaign = StartTestCampaign();
            WinFirstBattle(campaign);
            Service.RewardFinish();

            var question = campaign.CurrentQuestion;
            Assert.Equal("question_test_1", question.Code);
            Assert.False(question.IsPassed);
            Assert.Equal(2, question.Answers.Length);
            Assert.False(Service.TryActivateNode(campaign.ActiveAct.Nodes[1][0].Id));

            question.FinishQuestion(0);

            Assert.True(question.IsPassed);
            var reward = Assert.Single(campaign.Rewards);
            Assert.Equal(new[] { "adviser_steward", "tile_road" }, reward.CardsToSelect.Select(x => x.CardCode));
            reward.GetReward("adviser_steward");
            Service.RewardFinish();

            Assert.Contains(campaign.Cards.Values, x => x.CardCode == "adviser_steward");
            Assert.Empty(campaign.Rewards);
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

            Assert.False(Service.TryBuyCardFromCrownShop(barracks));
            Assert.Equal(60, campaign.CrownsCount);
            Assert.False(barracks.IsSold);

            Assert.True(Service.TryBuyCardFromCrownShop(fireball));
            Assert.Equal(20, campaign.CrownsCount);
            Assert.True(fireball.IsSold);
            Assert.Equal(cardCount + 1, campaign.Cards.Count);
            Assert.False(Service.TryBuyCardFromCrownShop(fireball));

            Assert.True(Service.ChangeCorruptionByCrownShop(25));
            Assert.Equal(20, campaign.CrownsCount);
            Assert.False(Service.ChangeCorruptionByCrownShop(25));
            Assert.False(Service.RemoveCardFromDeckByCrownShop(campaign.Cards.Keys.First()));

            Service.CrownShopClosedByUser();
            Assert.Null(Service.CrownShop);
        }

        [Fact]
        public void AbandonedRunEndsWithALostResult()
        {
            var campaign = StartTestCampaign();
            WinFirstBattle(campaign);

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
        public void DemoKeepsTheBossNodeClosed()
        {
            var campaign = StartTestCampaign();
            WinFirstBattle(campaign);
            Service.RewardFinish();
            campaign.CurrentQuestion.FinishQuestion(1);
            Service.RewardFinish();
            Service.CrownShopClosedByUser();
            Assert.True(Service.TryActivateNode(campaign.ActiveAct.Nodes[1][0].Id));
            Service.FinishMission(true);
            Service.FinishActiveAct();

            Assert.True(GameDataManager.Instance.Settings.IsDemo);
            Assert.False(Service.TryActivateNode(campaign.ActiveAct.Nodes[0][0].Id));
            Assert.True(campaign.IsDemoFinished);
            Assert.Null(Service.TryFinishCampaign());
        }

        [Fact]
        public void FullGameCampaignIsWonAfterItsLastAct()
        {
            var campaign = StartTestCampaign();
            GameDataManager.Instance.Settings.IsDemo = false;
            WinFirstBattle(campaign);
            Service.RewardFinish();
            campaign.CurrentQuestion.FinishQuestion(1);
            Service.RewardFinish();
            Service.CrownShopClosedByUser();
            Assert.True(Service.TryActivateNode(campaign.ActiveAct.Nodes[1][0].Id));
            Service.FinishMission(true);
            Assert.False(campaign.CanWin());
            Service.FinishActiveAct();
            Assert.Same(campaign.Acts[1], campaign.ActiveAct);
            Assert.True(Service.TryActivateNode(campaign.ActiveAct.Nodes[0][0].Id));
            Service.FinishMission(true);

            Assert.True(campaign.CanWin());
            var result = Service.TryFinishCampaign();

            Assert.True(result.IsWin);
            Assert.Equal(300, result.Score);
            Assert.False(string.IsNullOrEmpty(result.Rank));
            Assert.Equal(GameDataManager.Instance.Missions.GetItem("mission_test_boss").BossCode, result.CampaignResultBossCode);
            Assert.Equal(result.StartExp + 5, result.EndExp);
            Assert.Null(Service.Campaign);
        }

        [Fact]
        public void ContinueAfterRestartFindsTheSavedCampaign()
        {
            var campaign = StartTestCampaign();
            TakeStartReward(campaign);
            var node = campaign.ActiveAct.Nodes[0][0];
            Service.TryActivateNode(node.Id);
            Service.PayCorruption(10);
            var cards = campaign.Cards.Keys.OrderBy(x => x).ToArray();

            Boot(false);
            var restored = Service.Campaign;

            Assert.True(CampaignScope.ValidationSuccess);
            Assert.NotSame(campaign, restored);
            Assert.Equal(node.Id, restored.ActiveNode.Id);
            Assert.Equal(ActNodeState.Current, restored.ActiveNode.State);
            Assert.Equal(10, restored.CorruptionValue);
            Assert.Equal(cards, restored.Cards.Keys.OrderBy(x => x).ToArray());
            Assert.True(Service.TryActivateNode(null));
        }

        [Fact]
        public void BrokenCampaignSaveAsksForAReset()
        {
            StartTestCampaign();
            new LocalStorage().SaveByKey("Save_Campaign", "Acts: [");

            Boot(false);

            Assert.False(CampaignScope.ValidationSuccess);
            Assert.Null(Service.Campaign);
            CampaignScope.ResetCampaignSave();
            Assert.True(CampaignScope.ValidationSuccess);
        }
    }
}
