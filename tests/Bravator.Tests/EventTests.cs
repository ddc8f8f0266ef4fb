/*
 * Drives a mission scene frame by frame through the host's command runner to check two events: a
 * barracks whose three warriors show, fight and die while its camp goes, and a boss that takes one
 * card out of the player's cards and shows it on its thief. RunUntil is the shared wait. It
 * advances the scene ten frames at a time until a condition holds, and fails the test if the frame
 * budget runs out first.
 */
using System;
using System.IO;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using Host;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class EventTests
    {
        /// <summary>
        /// Checks the condition before each ten-frame step, so it stops as soon as the condition
        /// holds. The default of 3000 frames allows at most 300 steps. The last assertion checks
        /// the condition once more, so a timeout fails the test instead of returning quietly.
        /// </summary>
        private static void RunUntil(Func<bool> condition, int frames = 3000)
        {
            for (var i = 0; i < frames && !condition(); i += 10)
            {
                Commands.Run("frames 10", TextWriter.Null);
            }
            Assert.True(condition());
        }

        [Fact]
        public void TheBarracksWarriorsShowFightAndDieAndTheCampLeavesWithTheLast()
        {
            var main = MissionTests.StartMissionScene();
            var field = MissionTests.DrawInScene("tile_field");
            // The field is played at (0, 1) directly through the transaction service. The barracks
            // card dragged to that same point next therefore has a tile beneath it; the assertion
            // checks that the play succeeded.
            Assert.True(MissionEnvironment.TransactionService.Process(new PlayTileCardTransaction(field, Rotation.Rotation0, new Point(0, 1), null), new TransactionContext(field)));
            GameRunTests.Drag(MissionTests.DrawInScene("card_barracks").Id, new Point(0, 1));
            // Cast throws if any active warrior view is not an InfantryPrefab2D, so this also
            // checks the type of every view.
            var views = main.WarriorContainer.ActiveEntities.Cast<InfantryPrefab2D>().ToList();
            Assert.Equal(3, views.Count);
            Assert.All(views, x => Assert.Equal("warrior_default_0", x.Image.sprite.name));
            Assert.Single(main.CampsContainer.ActiveEntities);

            Commands.Run("key Alpha3", TextWriter.Null);
            RunUntil(() => MissionEnvironment.BravatorService.Bravators.Count > 0);
            // The bravators are copied into a list so the later health check still sees this wave
            // after the service drops them.
            var wave = MissionEnvironment.BravatorService.Bravators.ToList();
            RunUntil(() => views.Any(x => x.Image.sprite.name.Contains("death")));
            RunUntil(() => !main.CampsContainer.ActiveEntities.Any());

            // At least one bravator of the copied wave must have lost health, which shows the
            // warriors fought before dying.
            Assert.Contains(wave, x => x.CurrentHealth < x.Health);
            RunUntil(() => !main.WarriorContainer.ActiveEntities.Any(), 300);
        }

        [Fact]
        public void TrixturghStealsAHandCardWhenItLandsAndItsThiefCarriesItAway()
        {
            var main = MissionTests.StartMissionScene(node: campaign => UnitTests.SecondActNode(campaign, 1));
            var data = MissionEnvironment.MissionDataManager;
            // A stolen card leaves the hand, the deck and the discard pile alike, so the combined
            // count of their ids drops by one.
            Func<Guid[]> kept = () => data.HandCards.Concat(data.DeckCards).Concat(data.DiscardedCards).ToArray();
            var cards = kept();
            Commands.Run("key Alpha3", TextWriter.Null);

            RunUntil(() => kept().Length < cards.Length);
            // Single asserts that exactly one id went missing and returns it.
            var stolen = cards.Except(kept()).Single();
            Assert.Equal(World.DefaultHandSize, data.HandCards.Count);
            // Waits at most 120 frames for every card view in the hand to stop showing the stolen
            // id.
            RunUntil(() => main.HandController.GetComponentsInChildren<CardPrefab>().All(x => x.MissionId != stolen), 120);

            // The thief event of the boss's cast clip, as the engine fires it.
            Commands.Run("call BossTrixturghAnimator.ShowBravatorThief", TextWriter.Null);
            Commands.Run("frames 2", TextWriter.Null);
            var thief = UnityEngine.Object.FindObjectOfType<BossTrixturghAnimator>().GetComponentInChildren<CardPrefab>();
            // MissionCards still resolves the stolen id, and its translated title must match the
            // text of the "_title" label on the thief's card.
            Assert.Equal(LocalizationDataManager.Translate(data.MissionCards[stolen].CardData.TitleTranslation),
                thief.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Single(x => x.name == "_title").text);
        }
    }
}
