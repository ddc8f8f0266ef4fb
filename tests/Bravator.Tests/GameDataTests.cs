/*
 * Loads the shipped game data with the same steps as scene preparation, each time into a new
 * temporary user folder. It then checks that the loading tip shows translated text, that the test
 * campaign behind the demo gate is complete, that every text key has English text, and that the
 * loader throws on a missing folder or map. CollectTextKeys walks the loaded object graph by
 * reflection to gather the keys for the translation check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Domain.Environments;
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
        // The loading steps of SceneStateController.PrepareBack, on a new user's folder.
        private static void LoadAsPrepareBack()
        {
            // A new GUID-named folder per call means no saved options from an earlier test are
            // read.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-gamedata-" + Guid.NewGuid().ToString("N"));
            // ??= keeps a loader or mapper that an earlier test already made.
            YamlLoader.Instance ??= new YamlLoader();
            Mapper.Instance ??= new Mapper();
            var localStorage = new LocalStorage();
            PlayerOptionsManager.Instance = new PlayerOptionsManager(localStorage);
            // This step reads the language from the PlayerOptionsManager set just above, and the
            // localization cache is reset only after localization has been initialised.
            // GlobalScope comes last because it takes both the local storage and the game data.
            LocalizationDataManager.Init(YamlLoader.Instance, PlayerOptionsManager.Instance.SelectedLanguageCode);
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GameDataManager.Instance.ResetLocalizationCache();
            GlobalScope.TryInit(localStorage, GameDataManager.Instance);
        }

        // The text keys of the data models: their *Translation and *Key fields, the node's action and the log messages.
        private static void CollectTextKeys(object item, HashSet<object> seen, SortedSet<string> keys)
        {
            // Strings, primitives and enums are leaves and end the walk. The seen set uses
            // reference equality, so an object reached twice, or through a cycle, is walked only
            // once; boxed values are rejected before they can reach that set.
            if (item == null || item is string || item.GetType().IsPrimitive || item.GetType().IsEnum || !seen.Add(item))
            {
                return;
            }
            if (item is IDictionary dictionary)
            {
                // Dictionaries are reduced to their values; otherwise the walk would reach
                // DictionaryEntry items, which the namespace filter below would skip along with
                // the values inside them.
                item = dictionary.Values;
            }
            if (item is IEnumerable items)
            {
                foreach (var element in items)
                {
                    CollectTextKeys(element, seen, keys);
                }
                return;
            }
            // Only game-data model types are opened up, so reflection does not walk into system or
            // engine objects found in the graph.
            if (item.GetType().Namespace?.StartsWith("Bravator.Core.GameData") != true)
            {
                return;
            }
            // Indexers are left out because GetValue without index arguments throws for them.
            foreach (var property in item.GetType().GetProperties().Where(x => x.GetIndexParameters().Length == 0))
            {
                var value = property.GetValue(item);
                var name = property.Name;
                // A string in a property named like a key is collected; any other value, including
                // other strings, recurses and stops at the leaf check.
                if (value is string key && (name.EndsWith("Translation") || name.EndsWith("Key") || name == "ActionButtonText" || name == "LogMessageCode"))
                {
                    keys.Add(key);
                }
                else
                {
                    CollectTextKeys(value, seen, keys);
                }
            }
        }

        [Fact]
        public void ShippedDataLoadsAndTheLoadingTipShowsItsText()
        {
            LoadAsPrepareBack();

            Program.Start(new[] { "TipsPrefab" });
            Commands.Run("frames 2", TextWriter.Null);

            var firstTip = GameDataManager.Instance.UiSettings.Tips[0];
            // The tip's translated text must appear in the host's printed scene.
            Assert.Contains($"[text: \"{LocalizationDataManager.Translate(firstTip)}\"]", Commands.Show());
            // The text must differ from the key itself, so the tip shows a real translation.
            Assert.NotEqual(firstTip, LocalizationDataManager.Translate(firstTip));
            // After tip 0 has been shown, the saved tip index is expected to be 1.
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
            // Every bravator code in every part of every wave must resolve; Assert.All fails if
            // GetItem throws for any code.
            Assert.All(mission.Waves.SelectMany(x => x.Parts).SelectMany(x => x.BravatorCount.Keys), code => data.Orxes.GetItem(code));
        }

        [Fact]
        public void EveryTextKeyOfTheShippedDataHasItsEnglishText()
        {
            LoadAsPrepareBack();
            var keys = new SortedSet<string>();
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);

            // Every public property of the manager is a root of the walk. Objects shared between
            // properties are collected once through the seen set.
            foreach (var property in typeof(GameDataManager).GetProperties())
            {
                CollectTextKeys(property.GetValue(GameDataManager.Instance), seen, keys);
            }

            // One known card key must be present, which shows that the walk actually reached the
            // cards.
            Assert.Contains("CardTileFieldTitle", keys);
            Assert.DoesNotContain(keys, x => !LocalizationDataManager.TryTranslate(x, out _));
        }

        [Fact]
        public void MissingDataFolderOrMapFileThrows()
        {
            // A new loader is used through its interface, so no loaded data is needed.
            IDataLoader loader = new YamlLoader();

            Assert.Throws<DirectoryNotFoundException>(() => loader.LoadAll<GameDataModel>("NoSuchDataFolder"));
            var error = Assert.Throws<FileNotFoundException>(() => loader.LoadFromDirectory<MapModel>("no_such_map", GameDataManager.MapsDirectoryName));
            Assert.Contains("no_such_map", error.Message);
        }
    }
}
