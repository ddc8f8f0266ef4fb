/*
 * Exercises bravator cards, buffs, advisers, the wave tooltip and the night battle music, mostly
 * through the running game scene. Those tests start a mission scene, press keys or advance frames
 * with Commands.Run, and read what the UI shows through child names such as _title and _message.
 * Two tests drive the mission services directly, without a scene. The helpers find text and effect
 * objects by name, so renaming a UI child or an effect prefab breaks these lookups.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Domain.Interfaces;
using Host;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using TMPro;
using UnityEngine;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class BravatorTests
    {
        /// <summary>
        /// Includes inactive children. First throws when no text object has that name, which fails
        /// the test.
        /// </summary>
        private static string Text(Component holder, string name)
        {
            return holder.GetComponentsInChildren<TextMeshProUGUI>(true).First(x => x.name == name).text;
        }

        /// <summary>
        /// Only active card prefabs count, in child order, and that is the order the assertions
        /// compare.
        /// </summary>
        private static string[] Titles(Component container)
        {
            return container.GetComponentsInChildren<CardPrefab>().Select(x => Text(x, "_title")).ToArray();
        }

        /// <summary>
        /// Searches inactive objects too. Single fails if no prefab, or more than one, is bound to
        /// the unit.
        /// </summary>
        private static BaseUnitPrefab2D Prefab(IUnit unit)
        {
            return Object.FindObjectsOfType<BaseUnitPrefab2D>(true).Single(x => x.Unit == unit);
        }

        /// <summary>
        /// An instantiated effect carries Unity's "(Clone)" suffix on its name. Only active
        /// children are searched.
        /// </summary>
        private static bool ShowsEffect(IUnit unit, string effect)
        {
            return Prefab(unit).GetComponentsInChildren<Transform>().Any(x => x.name == effect + "(Clone)");
        }

        [Fact]
        public void BShowsTheBravatorCardsByTheWaveTheyArePlayedWith()
        {
            MissionTests.StartMissionScene();
            var button = Object.FindObjectsOfType<PlayerBar.ShowBravatorCardsButton>().Single();
            // Two bravator cards, matching the two titles the window lists below.
            Assert.Equal("2", Text(button, "_cardCountText"));

            Commands.Run("key B", TextWriter.Null);

            var window = SceneMain.Windows.ShowCardsWindow.Instance;
            Assert.True(window.gameObject.activeSelf);
            Assert.Equal(new[] { "Rage", "Dark tithe" }, Titles(window));
            Assert.Equal(new[] { "1", "2" }, window.GetComponentsInChildren<CardPrefab>().Select(x => Text(x, "_waveNumberText")));
            // Bravator cards must stay out of the player's own deck and hand.
            Assert.DoesNotContain(MissionEnvironment.MissionDataManager.DeckCards.Concat(MissionEnvironment.MissionDataManager.HandCards),
                x => MissionEnvironment.MissionDataManager.MissionCards[x].CardData.IsBravatorCard);
        }

        [Fact]
        public void AWavePlaysTheBravatorsCardOnItsUnitsAndABuffCardShowsOnTheUnitsItIsPlayedOn()
        {
            var main = MissionTests.StartMissionScene(startCard: "spell_battle_cry");
            var battleCry = MissionTests.DrawInScene("spell_battle_cry");
            MissionEnvironment.WaveService.SpeedUpNextWave();
            Commands.Run("frames 2", TextWriter.Null);

            Assert.Equal(new[] { "Rage", "Dark tithe" }, Titles(main.BravatorScreenCardContainer));
            var log = SceneMain.InGameLogController.Instance.GetComponentsInChildren<SceneMain.Prefabs.Ui.InGameLogPrefab>();
            Assert.Equal(new[] { "Bravators played Rage", "Bravators played Dark tithe" }, log.Select(x => Text(x, "_message")));
            var bravators = MissionEnvironment.BravatorService.Bravators;
            // Three bravators must show the rage effect once the wave with Rage is out.
            Assert.Equal(3, bravators.Count(x => ShowsEffect(x, "rage_effect")));

            var target = bravators[0];
            main.OnHandCardSelected(battleCry.Id);
            main.PlayCard(target.Location, target);
            Commands.Run("frames 2", TextWriter.Null);

            // Every unit of the target's squad, not only the target itself, must show the buff
            // effect.
            Assert.All(target.Squad.Units, x => Assert.True(ShowsEffect(x, "battle_cry_effect")));
            Assert.Contains("Battle cry: Damage +50%.", SceneMain.InGameLogController.Instance
                .GetComponentsInChildren<SceneMain.Prefabs.Ui.InGameLogPrefab>().Select(x => Text(x, "_message")));
        }

        [Fact]
        public void TheBravatorPlaysOneHandCardAWaveInOrderItsBuffLastsWhileTheUnitLivesAndItsPriceIsCorruption()
        {
            var mission = MissionTests.StartMission();
            var data = mission.MissionDataManager;
            var cards = data.BravatorHandCards.Select(x => data.BravatorMissionCards[x]).ToArray();
            Assert.Equal(new[] { "bravator_card_rage", "bravator_card_dark_tithe" }, cards.Select(x => x.CardData.Code));
            Assert.Equal(new[] { 0, 1 }, cards.Select(mission.BravatorDeckService.GetWaveNumberWhenCardWillBePlayed));
            var played = new List<string>();
            mission.MissionMessenger.OnBravatorCardPlayed += (_, e) => played.Add(e.MissionCard.CardData.Code);

            // Moving the second wave to 60 s limits the first Tick(30) to the first wave, so only
            // Rage is played. The second Tick(30) brings the clock to 60, where Dark tithe
            // follows.
            mission.WaveService.WavesToSpawn[1].SpawnTimeFromStartSec = 60;
            mission.WaveService.Tick(30);

            Assert.Equal(new[] { "bravator_card_rage" }, played);
            // A played card leaves BravatorMissionCards, while the unplayed one keeps its wave
            // number of 1.
            Assert.Equal(new[] { cards[1].Id }, data.BravatorMissionCards.Keys);
            Assert.Equal(1, mission.BravatorDeckService.GetWaveNumberWhenCardWillBePlayed(cards[1]));
            var unit = mission.BravatorService.Bravators[0];
            // Rage raises attack speed from 1 to 1.25, compared to 3 decimals. Killing the unit
            // removes buff_rage and brings the speed back to 1.
            Assert.Equal(1.25f, unit.AttackSpeed, 3);
            var removed = new List<string>();
            unit.OnBuffRemoved += x => removed.Add(x.Code);
            unit.Kill();
            Assert.Equal(new[] { "buff_rage" }, removed);
            Assert.Equal(1f, unit.AttackSpeed, 3);

            // CorruptionIncrement goes from 0 to 1 only when Dark tithe is played with the second
            // wave.
            Assert.Equal(0, data.Mission.CorruptionIncrement);
            mission.WaveService.Tick(30);
            Assert.Equal(1, data.Mission.CorruptionIncrement);
        }
    
        [Fact]
        public void AnAdviserDroppedOnTheFieldAddsItsCardToTheHandAndTheLogSaysSo()
        {
            MissionTests.StartMissionScene();
            var adviser = MissionTests.DrawInScene("adviser_steward");
            // Counted before the drop, since the hand may already hold fields.
            var fields = MissionEnvironment.MissionDataManager.HandCards.Count(x => MissionEnvironment.MissionDataManager.MissionCards[x].CardData.Code == "tile_field");

            GameRunTests.Drag(adviser.Id, new Bravator.Core.Common.Point(3, 3));

            Assert.Equal(fields + 1, MissionEnvironment.MissionDataManager.HandCards.Count(x => MissionEnvironment.MissionDataManager.MissionCards[x].CardData.Code == "tile_field"));
            var log = SceneMain.InGameLogController.Instance.GetComponentsInChildren<SceneMain.Prefabs.Ui.InGameLogPrefab>();
            // Assert.Single requires the adviser's message to be the only log entry.
            Assert.Equal("Steward added Field to your hand", Text(Assert.Single(log), "_message"));
        }
    
        [Fact]
        public void ABuffCardPlayedOnAUnitStrengthensItsSquadOnly()
        {
            var mission = MissionTests.StartMission("spell_battle_cry");
            mission.WaveService.Tick(30);
            var target = mission.BravatorService.Bravators[0];
            // The cast lets Except compare the squad with the bravator list below.
            var squad = target.Squad.Units.Cast<Bravator.Core.Domain.BaseUnit>().ToList();
            var others = mission.BravatorService.Bravators.Except(squad).ToList();
            // Read before the card is played, from a unit outside the squad, and taken as the
            // squad's base too. With a base of 2, squad units must then read 3 and the others stay
            // at 2.
            var damage = others[0].AttackDamage;
            var card = MissionTests.Draw(mission, "spell_battle_cry");

            var play = new Bravator.Core.Domain.Transactions.Cards.PlayCardTransaction(card, target.Location, target);
            Assert.True(mission.TransactionService.Process(play, new Bravator.Core.Domain.Transactions.TransactionContext(card)));

            Assert.All(squad, x => Assert.Equal(damage * 1.5f, x.AttackDamage, 3));
            Assert.All(others, x => Assert.Equal(damage, x.AttackDamage, 3));
        }

        [Fact]
        public void TheNextWavePointedAtShowsItsBravatorsRangeAndSpeed()
        {
            MissionTests.StartMissionScene();

            // The output of the hover and the 60 frames is kept as text. The bare hover that
            // follows is run only for its effect, and its output is not checked.
            var tooltip = GameRunTests.Run("hover WaveViewerController/_indicatorPrefab(Clone)", "frames 60");
            GameRunTests.Run("hover");

            Assert.Contains("_description [text: \"The common clan of the bravators.\\nHealth: 10\\nSelected damage: 2\\nSelected range: 1\\nSelected speed: 1\\n\"]", tooltip);
        }

        [Fact]
        public void TheSecondBattlesLastWaveComesAtNightAndItsHitsStartTheBattleMusic()
        {
            // The node function wins the act's first mission, answers question 0 and closes the
            // crown shop. It then returns node [1][1], so the scene starts the second battle.
            MissionTests.StartMissionScene(node: campaign =>
            {
                Assert.True(campaign.TryActivateNode(campaign.Campaign.ActiveAct.Nodes[0][0].Id));
                campaign.FinishMission(true);
                campaign.RewardFinish();
                campaign.Campaign.CurrentQuestion.FinishQuestion(0);
                campaign.RewardFinish();
                campaign.CrownShopClosedByUser();
                return campaign.Campaign.ActiveAct.Nodes[1][1];
            });
            Assert.Equal("mission_test_2", MissionEnvironment.MissionDataManager.Mission.Code);
            var battleTracks = new[] { "e4ccad56-2ba3-4c8d-b123-1538bfbdb511", "e75fa47a-0809-471c-b05d-888a2d773b51", "eb781186-db9b-4b92-9ef7-a6856cfbec0f" };
            // The FMOD stand-in outlives the scenes of the tests before: their tracks are counted apart.
            var before = battleTracks.Sum(x => AudioSteamTests.Playing(new System.Guid(x)).Length);
            // Subtracting the earlier count makes playing() report only the tracks started in this
            // test.
            System.Func<int> playing = () => battleTracks.Sum(x => AudioSteamTests.Playing(new System.Guid(x)).Length) - before;

            // At triple speed, the first two waves banished as they come, the last one comes at night.
            Commands.Run("key Alpha3", TextWriter.Null);
            // Kills all bravators before every 30 frames. The 400 rounds cap the wait at 12000
            // frames, so a missing third wave fails the assertion instead of hanging.
            for (var i = 0; i < 400 && MissionEnvironment.WaveService.SpawnedWaves.Count < 3; i++)
            {
                MissionEnvironment.BravatorService.KillAllBravator();
                Commands.Run("frames 30", TextWriter.Null);
            }
            Assert.True(MissionEnvironment.DayNightService.IsNight);
            // It is night and the third wave is out, but no battle track has started yet.
            Assert.Equal(0, playing());

            // Waits up to 60 rounds of 5 frames, 300 frames in all, for the wave's hits to start a
            // battle track.
            for (var i = 0; i < 60 && playing() == 0; i++)
            {
                Commands.Run("frames 5", TextWriter.Null);
            }
            // Exactly one track must be playing, and it must still be night while it plays.
            Assert.Equal(1, playing());
            Assert.True(MissionEnvironment.DayNightService.IsNight);
        }
    }
}
