/*
 * Drives the game's interface through the host's input commands (click, hover, press, move,
 * release, key, scroll). Each test then checks the result both in the domain data and in the
 * printed scene. The tests cover the draft tile buttons, the crown shop and map toggle, the
 * discard and redraw controls, map clicks after UI hover, the demo end window and store link,
 * saved resolution settings across fresh processes, and camera panning and zoom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData;
using Host;
using UnityEngine;
using Xunit;
using MissionEnvironment = Core.MissionEnvironment;

namespace Bravator.Tests
{
    public class HostTests
    {
        /// <summary>
        /// Read again on each access, so it always points at the current mission's data manager.
        /// </summary>
        private static IMissionDataManager Data => MissionEnvironment.MissionDataManager;

        [Fact]
        public void DraftTileIsRotatedAndConfirmedByItsButtons()
        {
            MissionTests.StartMissionScene();
            var tile = MissionTests.DrawInScene("tile_field");
            var place = new Point(0, 1);
            GameRunTests.Drag(tile.Id, place);

            // Dragging a tile leaves it as a draft; the draft is found as the TilePrefab above its
            // rotate button.
            var draft = Commands.FindActiveObject("_tilePrefab(Clone)/_rotateButton").GetComponentInParent<SceneMain.Prefabs.TilePrefab>();
            var first = draft.DraftRotation;
            GameRunTests.Run("click _tilePrefab(Clone)/_rotateButton");
            var rotated = draft.DraftRotation;
            Assert.NotEqual(first, rotated);

            GameRunTests.Run("click _tilePrefab(Clone)/_confirmButton");
            // Confirming commits the rotation reached by the click, not the starting one, into the
            // mission's tiles at the dropped point.
            Assert.Equal(rotated, Data.Tiles[place].Rotation);
            // FindActiveObject returns null once the confirm button is hidden.
            Assert.Null(Commands.FindActiveObject("_tilePrefab(Clone)/_confirmButton"));
        }

        [Fact]
        public void CrownShopOfferIsBoughtByClickingItsCardAndThePlayerBarsMapButtonOpensAndClosesTheMap()
        {
            // Winning the first battle, finishing the reward, choosing answer 0 to the question
            // and finishing the next reward leads the campaign into the crown shop.
            var campaign = CampaignTests.StartTestCampaign();
            CampaignTests.WinFirstBattle(campaign);
            CampaignTests.Service.RewardFinish();
            campaign.CurrentQuestion.FinishQuestion(0);
            CampaignTests.Service.RewardFinish();
            var shop = CampaignTests.ContinueInTheGame();
            var cards = CampaignTests.Service.Campaign.Cards.Count;
            // Crowns fall from 60 to 20, so the card bought by the click cost 40.
            Assert.Contains("_crownsCountText [text: \"60\"]", shop);
            shop = GameRunTests.Run("click _cardToOfferPrefab(Clone)/_cardPrefab/Button");
            Assert.Contains("_crownsCountText [text: \"20\"]", shop);
            Assert.Equal(cards + 1, CampaignTests.Service.Campaign.Cards.Count);
            Assert.True(CampaignTests.Service.CrownShop.OfferedCards.First().IsSold);

            // The player bar's map button opens the map over the shop (its corruption bar's tooltip), and closes it again.
            Assert.Contains("_actButtonsContainer", GameRunTests.Run("click _showCampaignMapButton", "frames 10"));
            // While the map is open, the shop's continue button is not active.
            Assert.Null(Commands.FindActiveObject("CrownShopWindow/_continueButton"));
            // The corruption level entry is looked up by the campaign's current level, so its
            // translated title is what the bar's tooltip should show after 30 frames of hovering.
            var level = GameDataManager.Instance.CorruptionLevels[CampaignTests.Service.Campaign.CorruptionLevel];
            Assert.Contains("_title [text: \"" + Bravator.Core.LocalizationData.LocalizationDataManager.Translate(level.TitleTranslation) + "\"]",
                GameRunTests.Run("hover _corruptionProgressBarPrefab", "frames 30"));
            Assert.DoesNotContain("Corruption level", GameRunTests.Run("frames 1"));
            // "hover" with no target moves the pointer off every object before the map button is
            // clicked again to close the map.
            GameRunTests.Run("hover", "click _showCampaignMapButton", "frames 10");
            Assert.NotNull(Commands.FindActiveObject("CrownShopWindow/_continueButton"));
        }

        [Fact]
        public void MapOpensWithMInAMissionAndClosesWithEscape()
        {
            MissionTests.StartMissionScene();
            var map = GameRunTests.Run("key M", "frames 2");
            Assert.Contains("_actButtonsContainer", map);
            // The pause window opens together with the map.
            Assert.Contains("PauseWindow", map);
            Assert.DoesNotContain("_actButtonsContainer", GameRunTests.Run("key Escape", "frames 2"));
        }

        [Fact]
        public void AHandCardDroppedOnTheDiscardPileIsDiscarded()
        {
            var main = MissionTests.StartMissionScene();
            // The pile's count is read from its label so the check works whatever the starting
            // count is.
            var discarded = int.Parse(main.HandController.DiscardedCardsCount.text);
            GameRunTests.Run("press HandCardPrefab(Clone)", "move DiscardDeckArea 10", "release", "frames 30");
            // Dropping one hand card on the pile raises the label by exactly one.
            Assert.Equal((discarded + 1).ToString(), main.HandController.DiscardedCardsCount.text);
        }

        [Fact]
        public void TheRedrawButtonShowsItsOutlineWhilePointedAtAndItsClickRedraws()
        {
            MissionTests.StartMissionScene();
            var outline = Commands.FindActiveObject("RedrawController/_outlineImage").GetComponent<UnityEngine.UI.Image>();
            Assert.False(outline.enabled);
            GameRunTests.Run("hover RedrawController");
            Assert.True(outline.enabled);
            // The hand's ids are copied so the comparison after the redraw is not made against the
            // live collection.
            var hand = Data.HandCards.ToList();
            GameRunTests.Run("click RedrawController", "frames 2");
            Assert.NotEqual(hand, Data.HandCards);
            GameRunTests.Run("hover");
            Assert.False(outline.enabled);
        }

        [Fact]
        public void AClickOnTheMapAfterThePointerWasOverTheUiSelectsWhatIsThere()
        {
            MissionTests.StartMissionScene();
            // The pointer rests on the map, passes over the discard area, and only then clicks the
            // map point at 960, 540.
            GameRunTests.Run("move 960 540", "frames 60", "move DiscardDeckArea", "click 960 540");
            // The window's state is read before Escape dismisses it, and asserted afterwards.
            var shown = SceneMain.Windows.ObjectInfoWindow.Instance.gameObject.activeSelf;
            GameRunTests.Run("key Escape");
            Assert.True(shown);
        }

        [Fact]
        public void TheDemoEndWindowsWishlistButtonOpensTheStorePage()
        {
            MissionTests.StartMissionScene();
            var opened = new List<string>();
            // Every log line is collected whatever its type; the handler is removed before the
            // assertion so later logs do not change the list.
            Action<string, LogType> logged = (text, type) => opened.Add(text);
            Debug.Logged += logged;
            GameRunTests.Run("call WindowController.OnCLick_AbandonRun", "click WishListButtonPrefab");
            Debug.Logged -= logged;
            // The store page is expected as a logged OpenURL line carrying the wishlist address
            // from the settings.
            Assert.Contains("Application.OpenURL: " + GameDataManager.Instance.Settings.AddToWishlistUrl, opened);
        }

        [Fact]
        public void TheMenuShowsWithoutTheDemoEndWindowAfterItsClose()
        {
            MissionTests.StartMissionScene();
            // Abandoning the run opens the demo end window.
            Assert.Contains("DemoFinWindowWindow", GameRunTests.Run("call WindowController.OnCLick_AbandonRun"));
            var menu = GameRunTests.Run("click DemoFinWindowWindow/_closeButton", "frames 180");
            Assert.Contains("_newGameButton", menu);
            Assert.DoesNotContain("DemoFinWindowWindow", menu);
        }

        [Fact]
        public void AResolutionConfirmedAndSavedIsTheOneShownAfterARestart()
        {
            // Both runs share one save folder, so the second run reads what the first saved.
            var saves = Path.Combine(Path.GetTempPath(), "bravator-host-tests-" + Guid.NewGuid().ToString("N"));
            // Run 0 picks 1280x720, confirms it and saves; run 1 only opens the settings. The
            // check after the loop therefore sees only what was loaded from the saves.
            for (var run = 0; run < 2; run++)
            {
                // A new process reads the saved preferences again.
                Application.persistentDataPath = saves;
                GameRunTests.FreshProcess();
                Program.Start(new[] { SceneBuilder.MainScene });
                GameRunTests.Run("frames 10", "click _skipButton", "frames 60", "click Menu/_settingsButton");
                if (run == 0)
                {
                    GameRunTests.Run("click ResolutionSelector", "click \"Item 2: 1280x720\"", "click ConfirmWindow_ConfirmButton", "click SaveButton");
                }
            }
            Assert.Contains("ResolutionSelector [image: none] [option: \"1280x720\"]", Commands.Show());
        }

        [Fact]
        public void AResetLeftOpenWhenTheSettingsCloseIsNotDoneByALaterResolutionConfirm()
        {
            // A new folder plus deleting all PlayerPrefs makes sure no earlier preferences are
            // loaded.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "bravator-host-tests-" + Guid.NewGuid().ToString("N"));
            PlayerPrefs.DeleteAll();
            GameRunTests.FreshProcess();
            Program.Start(new[] { SceneBuilder.MainScene });
            // F11 and its GUI button start the test campaign. The progress reset is then opened,
            // left with Escape, and the settings opened again.
            GameRunTests.Run("frames 10", "click _skipButton", "frames 60", "key F11", "gui <<< Start Medieval Test Campaign>>>", "frames 120",
                "click Menu/_settingsButton", "click _resetProgressButton", "key Escape", "frames 5", "click Menu/_settingsButton");

            var menu = GameRunTests.Run("click ResolutionSelector", "click \"Item 2: 1280x720\"", "click ConfirmWindow_ConfirmButton", "frames 60");

            // The continue button is still offered after the later resolution confirm, so that
            // confirm did not carry out the reset.
            Assert.Contains("_continueButton", menu);
        }

        [Fact]
        public void CameraPansByDragAndZoomsByTheWheel()
        {
            var main = MissionTests.StartMissionScene();
            var camera = main.Camera2DController;
            var start = camera.transform.position;
            // The pointer drags from (600, 300) to (400, 200), left and down on screen, and the
            // camera's x and y must both grow. The view therefore moves opposite to the drag.
            GameRunTests.Run("press 600 300", "move 400 200 10", "release", "frames 30");
            Assert.True(camera.transform.position.x > start.x && camera.transform.position.y > start.y);

            var size = camera.Camera.orthographicSize;
            // A wheel step of 1 shrinks the orthographic size, which zooms in.
            GameRunTests.Run("scroll 1", "frames 60");
            Assert.True(camera.Camera.orthographicSize < size);
        }
    }
}
