/*
 * These tests drive a hand-built question window against a live campaign that has reached a
 * question, and one test runs the whole program through a scripted sequence of steps.
 * StartCampaignAtQuestion resets saved data and the scopes, starts the test campaign, takes the
 * opening reward, then wins the first node and takes its reward, which leaves a question pending.
 * BuildQuestionWindow then wires a hidden window whose private fields are set by reflection
 * through Link. The window tests call these two helpers in that order before ShowQuestion.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Services;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using Host;
using SceneMain.Prefabs;
using SceneMain.Windows;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;

namespace Bravator.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Read fresh on every use, so it returns the service of whichever campaign scope was
        /// started last.
        /// </summary>
        private static CampaignService Service => global::Core.CampaignEnvironment.CampaignService;

        /// <summary>
        /// Keeps direct references to the built window and its children so tests can read texts and
        /// press buttons without searching the hierarchy.
        /// </summary>
        private sealed class QuestionScene
        {
            public QuestionWindow Window;
            public TextMeshProUGUI Title;
            public TextMeshProUGUI Description;
            public CardPrefab CardPreview;
            public readonly List<AnswerButton> Buttons = new List<AnswerButton>();
            public readonly List<TextMeshProUGUI> ButtonTexts = new List<TextMeshProUGUI>();
        }

        private static Campaign StartCampaignAtQuestion()
        {
            // A new temporary folder per call keeps save files from earlier tests out of this
            // campaign, and PlayerPrefs.DeleteAll clears the other store.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-window-tests-" + System.Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            // Ending the campaign scope first keeps a scope left by an earlier test from carrying
            // over; the YAML loader is reused if one exists, while the data manager is created
            // anew before the scopes receive it.
            CampaignScope.End();
            ApplicationEnvironment.Start(false, null);
            YamlLoader.Instance ??= new YamlLoader();
            LocalizationDataManager.Init(YamlLoader.Instance, "en");
            GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
            GlobalScope.TryInit(new LocalStorage(), GameDataManager.Instance);
            CampaignScope.Start();
            Service.StartCampaign(GameDataManager.Instance.Settings.TestMedievalCampaignCode, "medieval", "medieval_default", new List<string>(), true);

            var campaign = Service.Campaign;
            // Preselecting a card lets RewardFinish close the opening reward; activating node
            // [0][0], winning it and finishing its reward leaves the campaign at its question.
            campaign.Rewards[0].PreSelectCard("spell_fireball");
            Service.RewardFinish();
            Assert.True(Service.TryActivateNode(campaign.ActiveAct.Nodes[0][0].Id));
            Service.FinishMission(true);
            Service.RewardFinish();
            return campaign;
        }

        /// <summary>
        /// Creates a named child object under parent, keeping local position (worldPositionStays is
        /// false), and returns the component added to it.
        /// </summary>
        private static T Child<T>(GameObject parent, string name) where T : Component
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child.AddComponent<T>();
        }

        /// <summary>
        /// Writes a private instance field by name; a misspelled name makes GetField return null,
        /// so SetValue throws a NullReferenceException.
        /// </summary>
        private static void Link(object holder, string field, object value)
        {
            holder.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(holder, value);
        }

        // The window as the scene holds it: hidden, three answer buttons, a hidden card preview.
        private static QuestionScene BuildQuestionWindow()
        {
            var scene = new QuestionScene();
            var windowObject = new GameObject("QuestionWindow");
            // Starting inactive lets the first test check that ShowQuestion activates the window.
            windowObject.SetActive(false);
            scene.Window = windowObject.AddComponent<QuestionWindow>();
            for (var i = 0; i < 3; i++)
            {
                var button = Child<AnswerButton>(windowObject, "AnswerButton" + i);
                var text = Child<TextMeshProUGUI>(button.gameObject, "Text");
                // The Button sits on the AnswerButton's own object and the text on a child,
                // matching the fields Link fills.
                Link(button, "_button", button.gameObject.AddComponent<Button>());
                Link(button, "_text", text);
                scene.Buttons.Add(button);
                scene.ButtonTexts.Add(text);
            }

            scene.Title = Child<TextMeshProUGUI>(windowObject, "Title");
            scene.Description = Child<TextMeshProUGUI>(windowObject, "Description");
            scene.CardPreview = Child<CardPrefab>(windowObject, "CardPreview");
            scene.CardPreview.gameObject.SetActive(false);
            // ToList gives the window its own list, separate from scene.Buttons.
            Link(scene.Window, "_answerButtons", scene.Buttons.ToList());
            Link(scene.Window, "_image", Child<Image>(windowObject, "Image"));
            Link(scene.Window, "_title", scene.Title);
            Link(scene.Window, "_description", scene.Description);
            Link(scene.Window, "_cardPrefab", scene.CardPreview);
            return scene;
        }

        [Fact]
        public void QuestionWindowShowsTheCurrentQuestionWithItsAnswers()
        {
            StartCampaignAtQuestion();
            var scene = BuildQuestionWindow();

            scene.Window.ShowQuestion();

            Assert.True(scene.Window.gameObject.activeInHierarchy);
            Assert.Equal("The scout", scene.Title.text);
            Assert.Equal("A wounded scout asks for help on the road.", scene.Description.text);
            Assert.Equal("Take a card", scene.ButtonTexts[0].text);
            Assert.Equal("Remove a card from the deck", scene.ButtonTexts[1].text);
            Assert.True(scene.Buttons[0].gameObject.activeInHierarchy);
            Assert.True(scene.Buttons[1].gameObject.activeInHierarchy);
            // The question has two answers and three buttons, so the third stays hidden;
            // activeSelf reads the button's own flag.
            Assert.False(scene.Buttons[2].gameObject.activeSelf);
            Assert.False(scene.CardPreview.gameObject.activeSelf);
        }

        [Fact]
        public void PickedAnswerFinishesTheQuestionWithItsRewardAndClosesTheWindow()
        {
            var campaign = StartCampaignAtQuestion();
            var question = campaign.CurrentQuestion;
            var scene = BuildQuestionWindow();
            var closed = 0;
            scene.Window.OnClose += (sender, args) => closed++;
            scene.Window.ShowQuestion();

            // Invoking onClick runs the handlers the window registered, as a click would; button 1
            // is the "Remove a card" answer, hence the RemoveCard reward.
            scene.Buttons[1].Button.onClick.Invoke();

            Assert.True(question.IsPassed);
            Assert.False(scene.Window.gameObject.activeSelf);
            Assert.Equal(1, closed);
            var reward = Assert.Single(campaign.Rewards);
            Assert.Equal(RewardTypeCode.RemoveCard, reward.RewardTypeCode);
        }

        [Fact]
        public void AnsweredQuestionIsNoLongerPendingAndTakesNoSecondAnswer()
        {
            var campaign = StartCampaignAtQuestion();
            var question = campaign.CurrentQuestion;
            var scene = BuildQuestionWindow();
            scene.Window.ShowQuestion();

            scene.Buttons[0].Button.onClick.Invoke();
            // A second answer is given directly after the click; the single reward still holds the
            // card choice from answer 0, showing that the later call added nothing.
            question.FinishQuestion(1);

            Assert.Null(campaign.CurrentQuestion);
            var reward = Assert.Single(campaign.Rewards);
            Assert.Equal(new[] { "adviser_steward", "tile_road" }, reward.CardsToSelect.Select(x => x.CardCode));
        }

        [Fact]
        public void PickingTheSavedResolutionAgainOpensNoConfirm()
        {
            // Runs the full program: a fresh data path and prefs, a fresh process state, then the
            // main scene; Run plays the scripted frames and clicks and returns text that must not
            // contain the confirm window title.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-window-tests-" + System.Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            GameRunTests.FreshProcess();
            Program.Start(new[] { SceneBuilder.MainScene });

            var settings = GameRunTests.Run("frames 10", "click _skipButton", "frames 60", "click Menu/_settingsButton",
                "call OptionsController.TempApplyResolution", "frames 5");

            Assert.DoesNotContain("ConfirmWindowTitleText", settings);
        }

        [Fact]
        public void FinishedCampaignClosesTheQuestionWindow()
        {
            StartCampaignAtQuestion();
            var scene = BuildQuestionWindow();
            scene.Window.ShowQuestion();

            // Ending the run is expected to hide the open window without any button press.
            Service.AbandonRun();

            Assert.False(scene.Window.gameObject.activeSelf);
        }
    }
}
