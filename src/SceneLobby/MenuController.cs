/*
 * Drives the lobby main menu: it wires each menu button to a scene, window or campaign action and
 * keeps the menu in step with the saved campaign state. When the menu is enabled, UpdateView
 * decides whether New Game or Continue/Abandon is shown. Patch notes open once per application
 * run, and tutorial events for newly playable fractions are shown. The king portrait and seasonal
 * decorations are then chosen from the current campaign and date event. Campaign actions check
 * CampaignScope.ValidationSuccess first, so a save that fails validation leads to a reset
 * confirmation instead of starting or abandoning a run.
 */
using AutoMapper;
using Bravator.Core;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.GUI;
using SceneMain.Prefabs.Ui;
using SceneMain.Windows;
using Bravator.Prototype;
using SceneEncyclopedia.Services;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneLobby
{
    public class MenuController : MonoBehaviour
    {
        /// <summary>
        /// Refreshed from UpdateView, so the encyclopedia button's mark is redone each time the
        /// menu is enabled or a run is abandoned.
        /// </summary>
        [SerializeField] private EncyclopediaButtonUnrevealedMark _encyclopediaButtonUnrevealedMark;

        [Header("Buttons")]

        [SerializeField] private Button _newGameButton;

        [SerializeField] private Button _continueButton;
        [SerializeField] private Button _abandonRunButton;
        [SerializeField] private Button _settingsButton;
        [SerializeField] private Button _encyclopediaButton;
        [SerializeField] private Button _pathNotesButton;
        [SerializeField] private Button _quitButton;
        [SerializeField] private Button _creditsButton;
        [SerializeField] private Button _leaderboardsButton;
        [SerializeField] private Button _achievementsButton;
        [SerializeField] private Image _kingImage;
        [SerializeField] private Image _decorationsImage;

        /// <summary>
        /// Static, so it is shared by every MenuController and survives scene reloads; patch notes
        /// therefore open automatically only on the first OnEnable of the application run.
        /// </summary>
        private static bool _patchNotesWindowAppeared;

        private void Awake()
        {
            _newGameButton.onClick.AddListener(StartOrContinueGame);
            // New Game and Continue share one handler; UpdateView shows only one of them at a
            // time.
            _continueButton.onClick.AddListener(StartOrContinueGame);
            _abandonRunButton.onClick.AddListener(AbandonRun);
            _settingsButton.onClick.AddListener(ShowSettings);
            _encyclopediaButton.onClick.AddListener(OpenEncyclopedia);
            _pathNotesButton.onClick.AddListener(ShowPatchNotes);
            _quitButton.onClick.AddListener(Exit);
            _creditsButton.onClick.AddListener(ShowCredits);
            _leaderboardsButton.onClick.AddListener(ShowLeaderboards);

            // Achievements stay visible but cannot be clicked; no listener is attached.
            _achievementsButton.interactable = false;
        }

        private void OnEnable()
        {
            // Runs first so the button set matches the campaign state before any window opens over
            // the menu.
            UpdateView();
            
            if (!_patchNotesWindowAppeared)
            {
                PatchNotesWindow.Instance.ShowWindow();
                _patchNotesWindowAppeared = true;
            }
            else if (!GlobalScope.TutorialEventsProgressService.IsPassed("tutorial_event_arab_unlocked")
                     && GlobalScope.FractionService.CanPlayFraction("arabian"))
            {
                var tutorialEvent = GlobalScope.GameDataManager.TutorialEvents.GetItem("tutorial_event_arab_unlocked");
                SceneStateController.Instance.Tutorial.NotifyWindow.ShowTutorialEvent(tutorialEvent);
                GlobalScope.TutorialEventsProgressService.Pass("tutorial_event_arab_unlocked");
            }

            // Checked on every enable, even when patch notes just opened, and marked passed after
            // showing so it never repeats.
            if (!GlobalScope.TutorialEventsProgressService.IsPassed("tutorial_event_slav_unlocked")
                && GlobalScope.FractionService.CanPlayFraction("slav"))
            {
                var tutorialEvent = GlobalScope.GameDataManager.TutorialEvents.GetItem("tutorial_event_slav_unlocked");
                SceneStateController.Instance.Tutorial.NotifyWindow.ShowTutorialEvent(tutorialEvent);
                GlobalScope.TutorialEventsProgressService.Pass("tutorial_event_slav_unlocked");
            }

            UpdateKingImage();
            UpdateDecorationImage();
        }

        private void OnDisable()
        {
            // The null and active checks make closing the menu a no-op when no patch notes window
            // exists or it is already hidden.
            if (PatchNotesWindow.Instance != null && PatchNotesWindow.Instance.gameObject.activeSelf)
            {
                PatchNotesWindow.Instance.HideWindow();
            }
        }

        private void UpdateKingImage()
        {
            // The null-conditional falls back to the default fraction when there is no campaign
            // service or it holds no campaign.
            var fractionCode = CampaignScope.CampaignService?.Campaign != null
                ? CampaignScope.CampaignService.Campaign.FractionCode
                : GlobalScope.GameDataManager.Settings.DefaultFractionCode;
            
            // Only the NewYear date event has its own king image; every other date event uses the
            // normal one.
            var imageName = GlobalScope.DateEvent == Bravator.Core.Domain.Enums.DateEvent.NewYear
                    ? GameDataManager.Instance.Fractions[fractionCode].MainMenuKingNewYearImage     
                    : GameDataManager.Instance.Fractions[fractionCode].MainMenuKingImage;

            _kingImage.sprite = AssetBundleLoader.GetSprite(imageName, false);
        }

        private void UpdateDecorationImage()
        {
            // Only Halloween and NewYear map to a decoration image; other date events give null,
            // which hides the decoration.
            var imageName = GlobalScope.DateEvent switch
            {
                Bravator.Core.Domain.Enums.DateEvent.Halloween => GlobalScope.GameDataManager.Settings.MainMenuDecorationsImageHalloween,
                Bravator.Core.Domain.Enums.DateEvent.NewYear => GlobalScope.GameDataManager.Settings.MainMenuDecorationsImageNewYear,
                _ => null
            };

            // An empty configured name is treated like null, so a season whose setting is blank
            // shows no decoration and keeps its old sprite.
            var needShowDecorations = !string.IsNullOrEmpty(imageName);
            if (needShowDecorations)
            {
                _decorationsImage.sprite = AssetBundleLoader.GetSprite(imageName, false);
            }
            _decorationsImage.gameObject.SetActive(needShowDecorations);
        }

        private void StartOrContinueGame()
        {
            // A failed validation never starts or continues the run; the player is asked to reset
            // the save first.
            if (CampaignScope.ValidationSuccess)
            {
                SceneStateController.Instance.StartOrContinueGame();
            }
            else
            {
                SceneStateController.Instance.ShowResetCampaignSaveOnStartContinueConfirm();
            }
        }

        private void AbandonRun()
        {
            // Closes patch notes first so they do not stay open behind the confirmation window.
            if (PatchNotesWindow.Instance != null && PatchNotesWindow.Instance.gameObject.activeSelf)
            {
                PatchNotesWindow.Instance.HideWindow();
            }

            if (CampaignScope.ValidationSuccess)
            {
                SceneStateController.Instance.ShowAbandonConfirm();
                // Refreshes the buttons right after the confirmation is requested.
                UpdateView();
            }
            else
            {
                SceneStateController.Instance.ShowResetCampaignSaveOnAbandonConfirm();
            }
        }

        private void ShowSettings()
        {
            SceneStateController.Instance.Settings.ShowSettings();
        }

        private void OpenEncyclopedia()
        {
            SceneStateController.Instance.ChangeScene(Enums.SceneState.Encyclopedia, false);
        }

        private void ShowLeaderboards()
        {
            SceneStateController.Instance.ChangeScene(Enums.SceneState.Leaderboards, false);
        }

        private void ShowPatchNotes()
        {
            PatchNotesWindow.Instance.ShowWindow();
        }

        private void Exit()
        {
            Application.Quit();
        }

        private void ShowCredits()
        {
            CreditsWindow.Instance.ShowWindow();
        }

        private void UpdateView()
        {
            // Counts as a campaign when one is loaded or the save failed validation. A broken save
            // therefore shows Continue and Abandon, whose handlers then lead to the reset
            // confirmations.
            var haveCampaign = Core.CampaignEnvironment.CampaignService?.Campaign != null || !CampaignScope.ValidationSuccess;

            _newGameButton.gameObject.SetActive(!haveCampaign);
            _continueButton.gameObject.SetActive(haveCampaign);
            _abandonRunButton.gameObject.SetActive(haveCampaign);

            _encyclopediaButtonUnrevealedMark.UpdateView();
        }
    }
}
