/*
 * Runs the game from its main scene by text commands and checks the shown scene text for the
 * encyclopedia and leaderboard windows. Each test gives itself a new data folder, wipes
 * PlayerPrefs and starts a fresh process, skips the intro, starts the medieval test campaign from
 * the F11 debug menu, and unseals a test story part directly. Run sends commands with their own
 * output discarded and returns the scene shown after the last one. The first test also collects
 * every logged exception and fails if any was logged, listing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Domain.Environments;
using Host;
using UnityEngine;
using Xunit;

namespace Bravator.Tests
{
    public class EncyclopediaTests
    {
        private static string Run(params string[] lines)
        {
            foreach (var line in lines)
            {
                // Each command's own output is dropped; only the final Show is returned.
                Commands.Run(line, TextWriter.Null);
            }
            return Commands.Show();
        }

        [Fact]
        public void MenuOpensTheCardsACardStoryPartElementsAndLeaderboards()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-encyclopedia-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            GameRunTests.FreshProcess();
            var exceptions = new List<string>();
            // Only exception-level logs are kept; the handler is removed before the assertion so
            // later runs do not add to this list.
            Action<string, LogType> logged = (text, type) =>
            {
                if (type == LogType.Exception)
                {
                    exceptions.Add(text);
                }
            };
            Debug.Logged += logged;
            Program.Start(new[] { SceneBuilder.MainScene });

            // A started campaign unseals its deck's cards; a finished act unseals its story part.
            Run("frames 10", "click _skipButton", "frames 60", "key F11", "gui <<< Start Medieval Test Campaign>>>", "frames 120");
            // Unsealed directly so the story page has a part to show.
            GlobalScope.StoryProgressService.Unseal("story_part_test_1");

            var cards = Run("click _encyclopediaButton", "frames 30");
            Assert.Contains("_neutralTypeBookmark", cards);
            Assert.Contains("_artifactTypeBookmark", cards);
            var card = Run("click _cards/CardPrefab/Button", "frames 2");
            Assert.Contains("_cardInfoTitleText [text: \"Field\"]", card);
            Assert.Contains("_researchCardPrefab", card);

            var story = Run("click _storyModeBookmark/Toggle", "frames 2");
            Assert.Contains("_title [text: \"The dark keep\"]", story);
            var part = Run("click _entryStoryPartPrefab(Clone)/_showDetailsButton", "frames 2");
            Assert.Contains("_storyPartDetailsTitle [text: \"The first raid\"]", part);
            Assert.Contains("_storyPartDetailsLore [text: \"They came at dusk", part);

            var elements = Run("click _elementsModeBookmark/Toggle", "frames 2");
            Assert.Contains("_attackerLevelText [text: \"Attacker level: 1\"]", elements);
            Assert.Contains("_elementCodeText [text: \"Element aether\"]", elements);
            // A cell pointed at highlights its row and its column up to it.
            var cells = UnityEngine.Object.FindObjectsOfType<SceneEncyclopedia.ElementPageCellPrefab>();
            var pointed = cells.Single(x => x.RowIndex == 1 && x.ColumnIndex == 2).transform.position;
            // Invariant culture keeps a point as the decimal sign in the move command.
            Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "move {0} {1}", pointed.x, pointed.y), "frames 2");
            Assert.Equal(new[] { (0, 2), (1, 0), (1, 1), (1, 2) }, cells.Where(x => x.GetComponentsInChildren<UnityEngine.UI.Image>().Any(i => i.name == "_highlightImage"))
                .Select(x => (x.RowIndex, x.ColumnIndex)).OrderBy(x => x));

            var leaderboards = Run("click _backToMenuButton", "frames 60", "click _leaderboardsButton", "frames 30");
            Assert.Contains("_rightTitle [text: \"Global\"]", leaderboards);
            // The loading container shows the leaderboard still loading.
            Assert.Contains("_loadingContainer", leaderboards);
            Debug.Logged -= logged;
            Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
        }

        [Fact]
        public void AStoryPartItsPageShowedIsSeenOnceThePageIsLeft()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-encyclopedia-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            GameRunTests.FreshProcess();
            Program.Start(new[] { SceneBuilder.MainScene });
            Run("frames 10", "click _skipButton", "frames 60", "key F11", "gui <<< Start Medieval Test Campaign>>>", "frames 120");
            GlobalScope.StoryProgressService.Unseal("story_part_test_1");

            Run("click _encyclopediaButton", "frames 30", "click _storyModeBookmark/Toggle", "frames 30");
            // While the page shows the new part it carries an exclamation mark and still needs
            // reveal; leaving to the menu marks it seen, so the mark is gone on return.
            Assert.Contains("_exclamationMark", LeftStoryPage());
            Assert.True(GlobalScope.StoryProgressService.NeedsReveal("story_part_test_1"));

            Run("click _backToMenuButton", "frames 60");
            Assert.False(GlobalScope.StoryProgressService.NeedsReveal("story_part_test_1"));
            Run("click _encyclopediaButton", "frames 30", "click _storyModeBookmark/Toggle", "frames 2");
            Assert.DoesNotContain("_exclamationMark", LeftStoryPage());
        }

        /// <summary>
        /// Shows only the left story page, so the mark is looked for there and not elsewhere in the
        /// scene.
        /// </summary>
        private static string LeftStoryPage()
        {
            var output = new StringWriter();
            Commands.Run("show _leftStoryPagePrefab", output);
            return output.ToString();
        }
    }
}
