using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;
using Host;
using Core;
using UnityEngine;
using Utils;
using Xunit;

namespace Bravator.Tests
{
    public class GameRunTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so these lists start empty.
        /// </summary>
        private readonly List<string> _log = new List<string>();
        private readonly List<string> _exceptions = new List<string>();

        // What a new process starts without: the other tests leave the game's statics set.
        internal static void FreshProcess()
        {
            // Private members are reached by name, so renaming any of these fields fails here at
            // run time.
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            typeof(ApplicationEnvironment).GetProperty(nameof(ApplicationEnvironment.IsStarted)).SetValue(null, false);
            typeof(SceneMain.SceneStateController).GetField("_localStorage", flags).SetValue(null, null);
            typeof(SceneMain.SceneStateController).GetField("_startScene", flags).SetValue(null, Enums.SceneState.Logo);
            // 1920 by 1080, so that screen points such as 960 540 fall at the centre as the tests
            // expect.
            typeof(Screen).GetProperty(nameof(Screen.width)).SetValue(null, 1920);
            typeof(Screen).GetProperty(nameof(Screen.height)).SetValue(null, 1080);
            typeof(SceneLobby.MenuController).GetField("_patchNotesWindowAppeared", flags).SetValue(null, false);
            typeof(ShowPlayerData).GetField("_isActive", flags).SetValue(null, false);
            MissionScope.End();
            CampaignScope.End();
            // The scopes are ended before the managers are cleared.
            GameDataManager.Instance = null;
            Utils.PlayerOptionsManager.Instance = null;
        }

        internal static string Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                Commands.Run(line, TextWriter.Null);
            }
            return Commands.Show();
        }

        private static IMissionDataManager Data => MissionEnvironment.MissionDataManager;

        private static Guid HandCard(Func<string, bool> code)
        {
            // First throws if no card in hand matches.
            return Data.HandCards.First(x => code(Data.MissionCards[x].CardData.Code));
        }

        // The hand card dragged with the mouse: pressed, moved over the tile, released.
        internal static void Drag(Guid card, Point location)
        {
            HoldOver(card, location);
            Release();
        }

        internal static void Release()
        {
            Commands.Run("release", TextWriter.Null);
            Commands.Run("frames 2", TextWriter.Null);
        }

        // The card pointed at until it is selected, pressed and moved over the tile, not yet released: its target shows the hover.
        internal static void HoldOver(Guid card, Point location)
        {
            SceneMain.Prefabs.HandCardPrefab prefab = null;
            // Retries once per frame; from attempt 300 the filter no longer matches and
            // GetHandCard's exception propagates.
            for (var i = 0; prefab == null; i++)
            {
                // The hand controller shows drawn cards one after another.
                try
                {
                    prefab = SceneMain.MainController.Instance.HandController.GetHandCard(card);
                }
                catch (Exception) when (i < 300)
                {
                    Commands.Run("frames 1", TextWriter.Null);
                }
            }
            // The tile's screen point is taken before the drag moves anything.
            var screen = SceneMain.MainController.Instance.Camera2DController.Camera.WorldToScreenPoint(Map2DHelper.ConvertToMapPoint(location));
            UnityEngine.EventSystems.StandaloneInputModule.PointedObject = prefab.gameObject;
            // Gives up after 300 frames and presses the card even if it is still not selected.
            for (var i = 0; SceneMain.MainController.Instance.CurrentlySelectedHandCardGuid != card && i < 300; i++)
            {
                // A card still flying into the hand is selected when it comes under the pointer.
                Commands.Run("frames 1", TextWriter.Null);
            }
            Commands.Press(prefab.gameObject);
            Commands.Run(string.Format(CultureInfo.InvariantCulture, "move {0} {1} 1", screen.x, screen.y), TextWriter.Null);
            Commands.Run("frames 1", TextWriter.Null);
        }

        [Fact]
        public void MenuCampaignWonAndLostMissionResultAndSettings()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-gamerun-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            FreshProcess();
            Action<string, LogType> logged = (text, type) =>
            {
                _log.Add(text);
                if (type == LogType.Exception)
                {
                    _exceptions.Add(text);
                }
            };
            // Subscribed before Start, because the loading line is logged during Start.
            Debug.Logged += logged;
            Program.Start(new[] { SceneBuilder.MainScene });

            Assert.Contains(_log, x => x.Contains("Loading... GameDataManager"));
            var logo = Run("frames 10");
            Assert.Contains("LogoWindow", logo);
            // A window that code shows starts hidden (the node shop's).
            Assert.DoesNotContain("ShopWindow", logo);

            var menu = Run("click _skipButton", "frames 60");
            Assert.Contains("_kingImage [image: king_medieval]", menu);
            Assert.Contains("PatchNotesWindow", menu);
            Assert.Contains("_newGameButton", menu);

            menu = Run("key F11", "gui <<< Start Medieval Test Campaign>>>", "frames 120");
            Assert.Contains("_continueButton", menu);

            var map = Run("call SceneStateController.StartOrContinueGame", "frames 60");
            Assert.Contains("_titleMissionText [text: \"First battle\"]", map);
            Assert.Contains("RewardButtonPrefab(Clone)", map);

            var mission = Run("click _rewardWindow/SkipButton", "click _activateNodeButton/_button", "frames 240");
            Assert.Contains("HandCardPrefab(Clone)", mission);
            Assert.Contains("TimerText [text: \"", mission);
            // A new user's first mission opens on the tutorial's steps; skipped, they stay hidden.
            Assert.Contains("_description [text: \"" + LocalizationDataManager.Translate("TutorialStep1Description"), mission);
            Assert.DoesNotContain(LocalizationDataManager.Translate("TutorialStep1Description"), Run("click Tutorial/_skipButton"));

            // A tile card, redrawn with Q until one is dealt, is dragged onto a free tile beside the castle and confirmed with its key.
            for (var i = 0; i < 30 && !Data.HandCards.Any(x => Data.MissionCards[x].CardData.Code.StartsWith("tile_")); i++)
            {
                Run("key Q", "frames 2");
            }
            var tile = HandCard(x => x.StartsWith("tile_"));
            // A road is laid at (1, 0), and any other tile at (0, 1).
            var place = Data.MissionCards[tile].CardData.Code == "tile_road" ? new Point(1, 0) : new Point(0, 1);
            Drag(tile, place);
            Run("key Return", "frames 30");
            Assert.True(Data.Tiles.ContainsKey(place));

            // Each redrawn with Q until it is dealt, the archer tower is dragged onto the castle and the fireball cast.
            Drag(MissionTests.DrawInScene("card_tower_archer").Id, Point.Center);
            Assert.Single(SceneMain.MainController.Instance.TowerController.Towers);
            Drag(MissionTests.DrawInScene("spell_fireball").Id, Point.Center);
            Assert.Contains(MissionEnvironment.PerkService.MissionPerks, x => x.Code == "perk_fire_power");

            // At triple speed the two waves of the first mission come.
            Run("key Alpha3");
            for (var i = 0; i < 60 && MissionEnvironment.WaveService.SpawnedWaves.Count < 2; i++)
            {
                Run("frames 60");
            }
            var waves = Run("frames 1");
            Assert.Equal(2, MissionEnvironment.WaveService.SpawnedWaves.Count);
            Assert.Contains("DefaultBravatorPrefab2D(Clone)", waves);

            Assert.Contains("_titleText [text: \"Victory\"]", Run("gui <<< WIN >>>", "frames 240"));

            map = Run("click _continieButton", "frames 180");
            // Winning the first battle leaves 60 crowns.
            Assert.Contains("_crownsCountText [text: \"60\"]", map);
            Assert.Contains("_completedMark", map);

            var cards = Run("click RewardButtonPrefab(Clone)/_button", "click NotifyWindow/_continueButton");
            Assert.Contains("CardSelectWindow", cards);
            map = Run("click _cardPrefab(Clone)/_card/Button", "click _rewardWindow/SkipButton");
            // The deck holds 16 cards once the reward card has been taken.
            Assert.Contains("_cardCountText [text: \"16\"]", map);
            Assert.Contains("_title [text: \"The scout\"]", map);

            map = Run("click _answerButtons/_button", "click RewardButtonPrefab(Clone)/_button", "click _cardPrefab(Clone)/_card/Button",
                "click _rewardWindow/SkipButton", "click CrownShopWindow/_continueButton");
            Assert.Contains("_rightTitleText [text: \"Objective\"]", map);

            var lost = Run("click _activateRightNodeButton/_button", "frames 180", "key Alpha3", "frames 1440");
            Assert.Contains("_titleText [text: \"Defeat\"]", lost);

            menu = Run("call WindowController.OnCLick_Quit", "frames 180");
            Assert.Contains("_continueButton", menu);
            Assert.Contains("EscMenuWindow", Run("key Escape"));
            Assert.DoesNotContain("EscMenuWindow", Run("key Escape"));

            // Cleared so that the VSync line must come from this save.
            _log.Clear();
            Run("click Menu/_settingsButton", "click EnableVsync", "click SaveButton", "click ConfirmWindow_ConfirmButton", "frames 180");
            // The click toggles VSync, so the saved preference is the string "False".
            Assert.Contains(_log, x => x.Contains("VSync Enabled: False"));
            Assert.Equal("False", PlayerPrefs.GetString("EnableVsync"));

            var result = Run("click Menu/_abandonRunButton", "click ConfirmWindow/_window/_confirmButton", "frames 180");
            Assert.Contains("_victoryTitle [text: \"Kingdom Defeat\"]", result);
            // The result counts what the run did: three cards played, and a point a bravator banished beside a battle's 100.
            Assert.Matches("Cards played\"\\]\\s+_value \\[text: \"3\"", result);
            // For example, 37 bravators banished gives a score of 137.
            var banished = int.Parse(Regex.Match(result, "Bravators banished\"\\]\\s+_value \\[text: \"(\\d+)\"").Groups[1].Value);
            Assert.Contains("_scoreText [text: \"" + (100 + banished) + "\"]", result);
            Debug.Logged -= logged;
            // The message lists every logged exception, one per line.
            Assert.True(_exceptions.Count == 0, string.Join("\n", _exceptions));
        }
    }
}
