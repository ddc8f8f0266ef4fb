using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.Models.Data;
using Bravator.Core.LocalizationData;
using Host;
using UnityEngine;
using Utils;
using Xunit;

namespace Bravator.Tests
{
    public class GameDataTests
    {
        private static void LoadAsPrepareBack()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-gamedata-" + Guid.NewGuid().ToString("N"));
            YamlLoader.Instance ??= new YamlLoader();
            PlayerOptionsManager.Instance = new PlayerOptionsManager(new LocalStorage());
            LocalizationDataManager.Init(YamlLoader.Instance, PlayerOptionsManager.Instance.SelectedLanguageCode);
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GameDataManager.Instance.ResetLocalizationCache();
        }

        [Fact]
        public void ShippedDataLoadsAndTheLoadingTipShowsItsText()
        {
            LoadAsPrepareBack();

            Program.Start(new[] { "TipsPrefab" });
            Commands.Run("frames 2", TextWriter.Null);

            var firstTip = GameDataManager.Instance.UiSettings.Tips[0];
            Assert.Contains($"[text: \"{LocalizationDataManager.Translate(firstTip)}\"]", Commands.Show());
            Assert.NotEqual(firstTip, LocalizationDataManager.Translate(firstTip));
            Assert.Equal(1, PlayerOptionsManager.Instance.CurrentTipsIndex);
        }

        [Fact]
        public void ShippedDataHoldsTheTestCampaignBehindTheDemoGate()
        {
            LoadAsPrepareBack();
            var data = GameDataManager.Instance;

            Assert.True(data.Settings.IsDemo);
            var campaign = data.Campaigns.GetItem(data.Settings.TestMedievalCampaignCode);
            Assert.Equal(FractionCode.Medieval, campaign.FractionCode);
            Assert.Contains(data.Fractions[FractionCode.Medieval].SubFractions, x => x.Code == "medieval_default");
            var firstAct = data.Acts[campaign.Acts[0]];
            Assert.All(firstAct.Nodes, node => Assert.True(node.EnabledInDemo));
            var mission = data.Missions.GetItem(firstAct.Nodes[0].MissionCode);
            Assert.NotEmpty(mission.Waves);
            Assert.True(mission.Map.XLength > 0);
            Assert.All(mission.Waves.SelectMany(x => x.Parts).SelectMany(x => x.BravatorCount.Keys), code => data.Orxes.GetItem(code));
        }

        [Fact]
        public void UnknownItemCodeFailsWithTheCode()
        {
            LoadAsPrepareBack();

            var error = Assert.Throws<KeyNotFoundException>(() => GameDataManager.Instance.Cards.GetItem("no_such_card"));
            Assert.Contains("no_such_card", error.Message);
            Assert.False(GameDataManager.Instance.Spells.TryGetItem("no_such_spell", out _));
            Assert.Equal("NoSuchKey", LocalizationDataManager.Translate("NoSuchKey"));
        }

        [Fact]
        public void MissingDataFolderOrMapFileThrows()
        {
            IDataLoader loader = new YamlLoader();

            Assert.Throws<DirectoryNotFoundException>(() => loader.LoadAll<GameDataModel>("NoSuchDataFolder"));
            var error = Assert.Throws<FileNotFoundException>(() => loader.LoadFromDirectory<MapModel>("no_such_map", GameDataManager.MapsDirectoryName));
            Assert.Contains("no_such_map", error.Message);
        }
    }
}
