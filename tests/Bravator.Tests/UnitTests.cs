using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using UnityEngine;
using Utils;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class UnitTests
    {
        private const float FrameSec = 0.1f;

        internal static MissionEnvironmentVariables StartTestMission()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-unit-tests");
            PlayerPrefs.DeleteAll();
            CampaignScope.End();
            ApplicationEnvironment.Start(false, null);
            YamlLoader.Instance ??= new YamlLoader();
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GlobalScope.TryInit(new LocalStorage(), GameDataManager.Instance);
            CampaignScope.Start();
            var service = CampaignScope.CampaignService;
            service.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, "medieval", "medieval_default", new List<string>(), true);
            service.Campaign.Rewards[0].PreSelectCard("spell_fireball");
            service.RewardFinish();
            Assert.True(service.TryActivateNode(service.Campaign.ActiveAct.Nodes[0][0].Id));

            MissionScope.Start(out var variables);
            MissionEnvironment.Start(variables);
            variables.MissionMessenger.SendInitialMessages();
            return variables;
        }

        private static void RunUntilFinished(MissionEnvironmentVariables variables, float maxSec)
        {
            for (var time = 0f; time < maxSec && !variables.MissionService.IsFinished; time += FrameSec)
            {
                MissionEnvironment.MonoService.Tick(1f, FrameSec);
            }
        }

        private static MissionCard HandCard(MissionEnvironmentVariables variables, Func<MissionCard, bool> predicate)
        {
            return variables.MissionDataManager.HandCards.Select(x => variables.MissionDataManager.MissionCards[x]).First(predicate);
        }

        private static bool HasInHand(MissionEnvironmentVariables variables, Func<MissionCard, bool> predicate)
        {
            return variables.MissionDataManager.HandCards.Select(x => variables.MissionDataManager.MissionCards[x]).Any(predicate);
        }

        [Fact]
        public void WithoutDefenceTheWavesComeAndTheMainBuildingFalls()
        {
            var variables = StartTestMission();
            var mainBuilding = variables.TargetObserver.MissionObjectives[0];
            var firstSpawn = variables.WaveService.WavesToSpawn[0].SpawnTimeFromStartSec;

            RunUntilFinished(variables, firstSpawn - 1f);
            Assert.Empty(variables.WaveService.SpawnedWaves);

            RunUntilFinished(variables, 300f);

            Assert.Equal(2, variables.WaveService.SpawnedWaves.Count);
            Assert.Equal(0, mainBuilding.CurrentHealth);
            Assert.True(variables.MissionService.IsFinished);
            Assert.False(variables.MissionService.IsWon);
        }

        [Fact]
        public void AnArcherTowerFromTheDeckDefeatsTheWavesAndWins()
        {
            var variables = StartTestMission();
            for (var i = 0; i < 20 && !HasInHand(variables, x => x.CardData.Code == "card_tower_archer"); i++)
            {
                ((PlayerDeckService)variables.PlayerDeckService).Redraw();
            }

            var towerCard = HandCard(variables, x => x.CardData.Code == "card_tower_archer");
            Assert.True(variables.TransactionService.Process(new PlaySpawnBuildingCardTransaction(towerCard, null, Point.Center), new TransactionContext(towerCard)));
            var defeated = 0;
            variables.MissionMessenger.OnWaveDefeated += (sender, args) => defeated++;

            RunUntilFinished(variables, 300f);

            Assert.Equal(2, defeated);
            Assert.True(variables.MissionService.IsWon);
            Assert.Empty(variables.BravatorService.Bravators);
            Assert.All(variables.MissionDataManager.Bravator.Values, x => Assert.Equal(AliveState.Dead, x.AliveState));
        }
    }
}
