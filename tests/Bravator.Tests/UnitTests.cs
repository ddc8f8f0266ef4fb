/*
 * Plays missions through the game's command interface and checks their outcomes: a defended castle
 * wins, an undefended one is lost, a camp is selected and moved, a boss is beaten, and building
 * defence reduces damage. StartTestMission builds a mission without the scene. It resets
 * PlayerPrefs, starts the global and campaign scopes, starts the test medieval campaign, finishes
 * its first reward, activates the first node, and starts the mission scope and environment. The
 * scene tests start through MissionTests.StartMissionScene and advance time with "frames"
 * commands. RunUntil polls a condition in 30-frame steps, and SecondActNode drives a campaign to a
 * chosen battle of its second act.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
using Host;
using UnityEngine;
using Utils;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class UnitTests
    {
        internal static MissionEnvironmentVariables StartTestMission()
        {
            // All tests share this fixed directory, and DeleteAll empties PlayerPrefs so each
            // mission starts without saves.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-unit-tests");
            PlayerPrefs.DeleteAll();
            // Ends any campaign scope left by an earlier test before a new one is started.
            CampaignScope.End();
            ApplicationEnvironment.Start(false, null);
            YamlLoader.Instance ??= new YamlLoader();
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GlobalScope.TryInit(new LocalStorage(), GameDataManager.Instance);
            CampaignScope.Start();
            var service = CampaignScope.CampaignService;
            service.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, "medieval", "medieval_default", new List<string>(), true);
            // The campaign opens on a reward that is completed with spell_fireball. The activation
            // is asserted so a failed activation fails the test here rather than inside the
            // mission.
            service.Campaign.Rewards[0].PreSelectCard("spell_fireball");
            service.RewardFinish();
            Assert.True(service.TryActivateNode(service.Campaign.ActiveAct.Nodes[0][0].Id));

            MissionScope.Start(out var variables);
            MissionEnvironment.Start(variables);
            // Sent only after the environment has started, and the variables are returned to the
            // caller.
            variables.MissionMessenger.SendInitialMessages();
            return variables;
        }

        internal static void RunUntil(Func<bool> condition, int frames = 6000)
        {
            // The condition is checked before each 30-frame step, and the loop stops as soon as it
            // holds. i counts frames, so the default 6000 allows at most 200 steps, and frames of
            // 0 runs none. The final assertion fails the test if the condition never held.
            for (var i = 0; i < frames && !condition(); i += 30)
            {
                Commands.Run("frames 30", TextWriter.Null);
            }
            Assert.True(condition());
        }

        private static void Click(Point location)
        {
            // Converts the grid point to a map position and then to screen pixels for the camera.
            // The invariant culture keeps a dot as decimal separator in the click command whatever
            // the locale.
            var screen = SceneMain.MainController.Instance.Camera2DController.Camera.WorldToScreenPoint(Map2DHelper.ConvertToMapPoint(location));
            Commands.Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", screen.x, screen.y), TextWriter.Null);
        }

        /// <summary>
        /// True while the win or lose window's game object is active.
        /// </summary>
        internal static bool WinLoseShown => SceneMain.MainController.Instance.WindowController.WinLoseWindow.gameObject.activeSelf;

        /// <summary>
        /// Sound event id of an arrow landing, compared with the sounds that are playing.
        /// </summary>
        private static readonly Guid ArrowHitSound = new Guid("d1e73afd-d890-4d06-a8fe-6fa8b272c9b1");

        [Fact]
        public void TheArcherTowerOnTheCastleShootsArrowsAndWinsTheFirstMissionAgainstItsWaves()
        {
            var main = MissionTests.StartMissionScene();
            var castle = MissionEnvironment.TargetObserver.MissionObjectives[0];
            GameRunTests.Drag(MissionTests.DrawInScene("card_tower_archer").Id, Point.Center);
            var tower = main.TowerController.Towers.Values.Single().Tower;
            Commands.Run("key Alpha3", TextWriter.Null);

            // Its shot: the shot's sound, an arrow sent to the bravator it aims at, and the arrow's landing heard.
            var shots = 0;
            SceneMain.Prefabs.BulletPrefab arrow = null;
            // Advances one frame at a time, stopping once the hit sound plays or after 6000
            // frames. Each frame it adds up the tower's shot sounds and keeps the first bullet it
            // finds.
            for (var i = 0; i < 6000 && AudioSteamTests.Playing(ArrowHitSound).Length == 0; i++)
            {
                Commands.Run("frames 1", TextWriter.Null);
                shots += AudioSteamTests.Playing(tower.TowerModel.ShotSoundEventId).Length;
                arrow ??= UnityEngine.Object.FindObjectOfType<SceneMain.Prefabs.BulletPrefab>();
            }
            Assert.NotEqual(0, shots);
            // The arrow's target must be an attack target that is not on the player's side.
            Assert.False(Assert.IsAssignableFrom<Bravator.Core.Domain.Interfaces.IAttackTarget>(arrow.Target).IsOnPlayerSide);
            Assert.NotEmpty(AudioSteamTests.Playing(ArrowHitSound));

            RunUntil(() => main.BravatorController.AllBravator.Any());
            var bravator = main.BravatorController.AllBravator.First();
            var spawnedAt = bravator.transform.position;
            // A spawned enemy must have a non-zero scale, and it must have moved after 30 more
            // frames.
            Assert.NotEqual(Vector3.zero, bravator.transform.localScale);
            Commands.Run("frames 30", TextWriter.Null);
            Assert.NotEqual(spawnedAt, bravator.transform.position);

            RunUntil(() => WinLoseShown);
            Commands.Run("frames 240", TextWriter.Null);
            Assert.Contains("_titleText [text: \"Victory\"]", Commands.Show());
            // The castle must end the mission damaged but still alive.
            Assert.InRange(castle.CurrentHealth, 1, castle.Health - 1);
            Assert.Empty(main.BravatorController.AllBravator);
        }

        [Fact]
        public void TheWavesDestroyTheUndefendedCastleAndTheMissionIsLost()
        {
            MissionTests.StartMissionScene();
            var castle = MissionEnvironment.TargetObserver.MissionObjectives[0];
            Commands.Run("key Alpha3", TextWriter.Null);

            RunUntil(() => WinLoseShown);
            Commands.Run("frames 240", TextWriter.Null);

            Assert.Contains("_titleText [text: \"Defeat\"]", Commands.Show());
            // Losing means the castle's health reached exactly 0.
            Assert.Equal(0, castle.CurrentHealth);
        }

        [Fact]
        public void TheCastleAndACampAreSelectedAndTheCampMoved()
        {
            var main = MissionTests.StartMissionScene();
            var field = MissionTests.DrawInScene("tile_field");
            // A field tile is played at (0, 1) first so the barracks card has ground to be dragged
            // onto.
            Assert.True(MissionEnvironment.TransactionService.Process(new PlayTileCardTransaction(field, Rotation.Rotation0, new Point(0, 1), null), new TransactionContext(field)));
            GameRunTests.Drag(MissionTests.DrawInScene("card_barracks").Id, new Point(0, 1));
            var camp = main.CampsContainer.ActiveEntities.Single();

            // Clicking the castle opens its info window, and Escape closes it before the camp is
            // clicked.
            Click(Point.Center);
            Assert.True(SceneMain.Windows.ObjectInfoWindow.Instance.gameObject.activeSelf);
            Assert.Contains("_title [text: \"Castle\"]", Commands.Show());
            Commands.Run("key Escape", TextWriter.Null);

            Click(new Point(0, 1));
            Assert.True(main.MovableCampSelected);
            // The first camp selection shows a tutorial notice, which must be closed before the
            // info button is clicked.
            Assert.Contains("_image [image: tutorial_event_move_camp]", Commands.Show());
            Commands.Run("click NotifyWindow/_continueButton", TextWriter.Null);
            // Its info button, shown on the selected camp, opens and closes its info.
            var info = GameRunTests.Run("click _campPrefabInfoButton");
            Assert.Contains("_title [text: \"Infantry\"]", info);
            Assert.Contains("[text: \"No commander\"]", info);
            Commands.Run("click _campPrefabInfoButton", TextWriter.Null);
            var gold = MissionEnvironment.GoldService.CurrentGold;
            // Clicking a free point while the camp is selected moves it there.
            Click(Point.Center);

            Assert.Equal(Point.Center, camp.Location);
            Assert.Equal(Map2DHelper.ConvertToMapPoint(Point.Center), (Vector2)camp.transform.position);
            // The move costs exactly one gold, places the camp both in the grid and on the screen,
            // and clears the selection.
            Assert.Equal(gold - 1, MissionEnvironment.GoldService.CurrentGold);
            Assert.False(main.MovableCampSelected);
        }

        // The first act passed as its windows pass it, and the second act's battles before the given stage won.
        internal static ActNode SecondActNode(CampaignService campaign, int stage)
        {
            var act = campaign.Campaign.ActiveAct;
            // Wins the first battle, finishes its reward, answers the question with option 0,
            // finishes the next reward and closes the crown shop, in that order, before the rest
            // of the act is passed.
            Assert.True(campaign.TryActivateNode(act.Nodes[0][0].Id));
            campaign.FinishMission(true);
            campaign.RewardFinish();
            campaign.Campaign.CurrentQuestion.FinishQuestion(0);
            campaign.RewardFinish();
            campaign.CrownShopClosedByUser();
            CampaignTests.PassActAfterItsFirstStage(campaign.Campaign, act);
            campaign.FinishActiveAct();
            // Take(stage) wins the battles before the requested stage, so stage 0 wins none and
            // returns the first battle.
            foreach (var battle in campaign.Campaign.ActiveAct.Nodes.Take(stage))
            {
                Assert.True(campaign.TryActivateNode(battle[0].Id));
                campaign.FinishMission(true);
                campaign.RewardFinish();
                campaign.CrownShopClosedByUser();
            }
            return campaign.Campaign.ActiveAct.Nodes[stage][0];
        }

        [Fact]
        public void TheBossShowsItsHealthBarAndItsDefeatWinsTheMission()
        {
            // The second act's demo battle is Brutalkh's.
            var main = MissionTests.StartMissionScene(node: campaign => SecondActNode(campaign, 0));
            var boss = MissionEnvironment.BossService.BossUnit;
            var castle = MissionEnvironment.TargetObserver.MissionObjectives[0];
            var lair = main.BravatorController.BossPrefab.transform.position;
            // Passing true includes inactive objects, so the hidden bar is found before the boss
            // appears.
            var bar = UnityEngine.Object.FindObjectOfType<SceneMain.Prefabs.Ui.BossHealthBarPrefab>(true);
            Assert.False(bar.gameObject.activeInHierarchy);
            GameRunTests.Drag(MissionTests.DrawInScene("card_tower_archer").Id, Point.Center);
            Commands.Run("key Alpha3", TextWriter.Null);

            // The bar becomes active only once the boss appears, and then shows its name.
            RunUntil(() => bar.gameObject.activeInHierarchy);
            Assert.Contains("_bossName [text: \"Brutalkh\"]", Commands.Show());
            RunUntil(() => WinLoseShown);
            Commands.Run("frames 240", TextWriter.Null);

            Assert.Contains("_titleText [text: \"Victory\"]", Commands.Show());
            Assert.Equal(AliveState.Dead, boss.AliveState);
            // The boss must have left its lair position by the time it died.
            Assert.NotEqual(lair, main.BravatorController.BossPrefab.transform.position);
            Assert.InRange(castle.CurrentHealth, 1, castle.Health - 1);
        }

        [Fact]
        public void ABuildingsDefenceLessensEachHitAndStopsAHitItOutweighs()
        {
            var variables = StartTestMission();
            var castle = (CastlePart)variables.TargetObserver.MissionObjectives[0];
            // Castle defence is 1.
            Assert.Equal(1, castle.GetAttributeValue<int>(AttributeEnum.Defence));

            // 5 missile damage minus defence 1 removes 4 health.
            castle.Damage(new DamageInfo(null, 5f, DamageType.Missile, null, 0f, Vector2.zero));
            Assert.Equal(castle.Health - 4, castle.CurrentHealth);
            // A hit of 1 is fully stopped by defence 1, so health is unchanged.
            castle.Damage(new DamageInfo(null, 1f, DamageType.Area, null, 0f, Vector2.zero));
            Assert.Equal(castle.Health - 4, castle.CurrentHealth);
            // True damage ignores defence, so all 5 are removed, 9 in total.
            castle.Damage(new TrueDamageInfo(5));
            Assert.Equal(castle.Health - 9, castle.CurrentHealth);
        }
    }
}
