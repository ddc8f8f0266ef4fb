using System.Globalization;
using System.IO;
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using Host;
using UnityEngine;
using Utils;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class RuleTests
    {
        // F4 adds the immunity perk, whose Defence keeps every hit of the waves off the undefended castle.
        [Fact]
        public void WithF4TheWavesLeaveTheUndefendedCastleWhole()
        {
            var main = MissionTests.StartMissionScene();
            var castle = MissionEnvironment.TargetObserver.MissionObjectives[0];
            Commands.Run("key F4", TextWriter.Null);
            Assert.Contains("StatusIcon [image: perk_damage_immune]", Commands.Show());
            Commands.Run("key Alpha3", TextWriter.Null);
            Commands.Run("frames 2400", TextWriter.Null);

            Assert.NotEmpty(main.BravatorController.AllBravator);
            Assert.Equal(castle.Health, castle.CurrentHealth);
        }

        // An artifact's mission perks are the battle's from its start: the royal banner's Defence +1 is listed on the
        // status bar and raises the castle's Defence to 2.
        [Fact]
        public void TheRoyalBannersPerkIsTheBattlesFromItsStart()
        {
            MissionTests.StartMissionScene(node: campaign =>
            {
                campaign.AddCard("artifact_banner");
                return campaign.Campaign.ActiveAct.Nodes[0][0];
            });
            Assert.Contains("StatusIcon [image: perk_defence]", Show("_missionStatusesContainerTransform"));
            var castle = (Bravator.Core.Domain.BaseBuilding)MissionEnvironment.TargetObserver.MissionObjectives[0];
            Assert.Equal(2, castle.GetAttributeValue<int>(AttributeEnum.Defence));
        }

        private static string Show(string name)
        {
            var output = new StringWriter();
            Commands.Run("show " + name, output);
            return output.ToString();
        }

        // The pointer moved onto a map location, then a click there.
        private static void ClickAt(Point location)
        {
            var screen = SceneMain.MainController.Instance.Camera2DController.Camera.WorldToScreenPoint(Map2DHelper.ConvertToMapPoint(location));
            var point = string.Format(CultureInfo.InvariantCulture, "{0} {1}", screen.x, screen.y);
            Commands.Run("move " + point, TextWriter.Null);
            Commands.Run("click " + point, TextWriter.Null);
        }

        // A vault opened by a tile beside it shows its steps' own texts; its reward, taken, is not offered again.
        [Fact]
        public void AnOpenedVaultsStepsShowTheirTextsAndItsRewardIsTakenOnce()
        {
            MissionTests.StartMissionScene();
            var field = MissionTests.DrawInScene("tile_field");
            Assert.True(MissionEnvironment.TransactionService.Process(new PlayTileCardTransaction(field, Rotation.Rotation0, new Point(0, -1), null), new TransactionContext(field)));
            Commands.Run("frames 400", TextWriter.Null);

            ClickAt(new Point(0, -2));
            var window = Show("VaultInfoWindow");
            Assert.Contains("_stepOneDescription [text: \"" + LocalizationDataManager.Translate("VaultSmallUnlockDescription") + "\"]", window);
            Assert.Contains("_stepTwoDescription [text: \"Tiles settled beside it: ", window);
            var cards = CampaignScope.CampaignService.Campaign.Cards.Count;
            Commands.Run("click VaultInfoWindow/_rewardButton", TextWriter.Null);
            Commands.Run("click CardSelectWindow/_grid/_cardPrefab(Clone)/_card/Button", TextWriter.Null);
            Assert.Equal(cards + 1, CampaignScope.CampaignService.Campaign.Cards.Count);

            ClickAt(new Point(0, -2));
            window = Show("VaultInfoWindow");
            Assert.Contains("_description [text: \"" + LocalizationDataManager.Translate("VaultSmallDescription") + "\"]", window);
            Assert.DoesNotContain("_rewardButton ", window);
            // Deselected with the right button, as the next scene starts on no selection.
            Commands.Run("key Mouse1", TextWriter.Null);
        }

        // M in a battle shows that battle on the act map, with no action; Escape closes the map, and opened again its return button closes it.
        [Fact]
        public void TheMapInABattleShowsThatBattleWithNoActionAndReturns()
        {
            MissionTests.StartMissionScene();
            Commands.Run("key M", TextWriter.Null);
            var map = Show("Select");
            Assert.Contains("_titleMissionText [text: \"" + LocalizationDataManager.Translate("NodeFirstBattleTitle") + "\"]", map);
            Assert.DoesNotContain("_activateNodeButton", map);

            Commands.Run("key Escape", TextWriter.Null);
            Assert.Contains("no active object", Show("Select"));
            Commands.Run("key M", TextWriter.Null);
            Commands.Run("click Select/_returnButton", TextWriter.Null);
            Assert.Contains("no active object", Show("Select"));
        }

        // The storm on the status bar, pointed at, shows its tooltip.
        [Fact]
        public void TheWeatherStatusShowsItsTooltipOnHover()
        {
            MissionTests.StartMissionScene();
            Commands.Run("hover _missionStatusesContainerTransform/_statusPrefab(Clone)", TextWriter.Null);
            Commands.Run("frames 30", TextWriter.Null);

            Assert.Contains("_title [text: \"" + LocalizationDataManager.Translate("weather_rain_storm_title") + "\"]", Show("_tooltipCanvas"));
        }

        // A click on the coming wave's indicator moves the camera towards the wave.
        [Fact]
        public void AClickOnTheWaveIndicatorMovesTheCameraThere()
        {
            MissionTests.StartMissionScene();
            var view = Show("Camera2DController");
            Commands.Run("click WavePreparingScreenIndicator(Clone)", TextWriter.Null);
            Commands.Run("frames 60", TextWriter.Null);

            Assert.NotEqual(view, Show("Camera2DController"));
        }

        // A rune dropped on the castle's tower shows in the castle's hover, with the tower's damage upgraded, the pointer moved
        // off the castle and back.
        [Fact]
        public void ARuneOnTheCastlesTowerShowsInTheCastlesHover()
        {
            MissionTests.StartMissionScene();
            GameRunTests.Drag(MissionTests.DrawInScene("card_tower_archer").Id, Point.Center);
            GameRunTests.Drag(MissionTests.DrawInScene("card_rune_fire").Id, Point.Center);
            var castle = Input.mousePosition;
            Commands.Run("move 700 300", TextWriter.Null);
            Commands.Run(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", castle.x, castle.y), TextWriter.Null);

            Assert.Contains("RuneImage [image: perk_fire_power]", Show("_runeIndicatorContainer"));
            Assert.Contains("Selected damage: <color=#00FF00>6</color>", GameRunTests.Run("frames 60"));
        }

        // The castle hit while the pointer is on it keeps its health bar until the pointer leaves and the hit's time is
        // over, and then hides it.
        [Fact]
        public void TheHealthBarOfTheCastleHitUnderThePointerHidesOnceThePointerLeftAndTheHitsTimeIsOver()
        {
            MissionTests.StartMissionScene();
            var castle = MissionEnvironment.TargetObserver.MissionObjectives[0];
            var bar = System.Array.Find(Object.FindObjectsOfType<SceneMain.Prefabs.BaseDestructibleBuildingPrefab>(),
                x => x.Building == castle).BuildingDamageView.HealthBar.gameObject;
            var screen = SceneMain.MainController.Instance.Camera2DController.Camera.WorldToScreenPoint(Map2DHelper.ConvertToMapPoint(Point.Center));
            Commands.Run("move 700 300", TextWriter.Null);
            Commands.Run(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", screen.x, screen.y), TextWriter.Null);
            castle.Damage(new Bravator.Core.Domain.TrueDamageInfo(5));
            Commands.Run("move 700 300", TextWriter.Null);
            Assert.True(bar.activeSelf);

            Commands.Run("frames 400", TextWriter.Null);

            Assert.False(bar.activeSelf);
        }
    }
}
