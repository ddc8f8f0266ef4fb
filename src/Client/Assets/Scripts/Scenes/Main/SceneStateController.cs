/*
 * Drives the menu scene's state machine: each requested state is reached by a coroutine that
 * blocks clicks, fades the screen in, runs ChangeState and fades out again, and the Main state
 * also shows a loading panel until the mission scene reports ready. ChangeState keeps the menu
 * music, canvas camera, player bar and per-state GameObjects in step, while PrepareBack creates
 * missing global services and starts or ends the campaign and mission scopes the target state
 * needs. Static fields such as the start state, local storage and the music instance outlive a
 * scene reload, so a reload resumes in the chosen state when Awake and Start run again.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using FmodIntegration;
using Bravator.Core;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using Bravator.Core.Utils;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using SceneMain.Messengers;
using SceneTutorial;
using Utils;

namespace SceneMain
{
    public class SceneStateController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; other scripts use it to request scene changes.
        /// </summary>
        public static SceneStateController Instance { get; private set; }
        private bool _isInstanceSet;
 
        public GameObject Menu;
        public GameObject Select;
        public GameObject Main;
        public GameObject FractionMenu;
        public GameObject Logo;
        public GameObject Loading;
        public GameObject Encyclopedia;

        public FadeScreen FadeScreen;
        public PlayerBarController PlayerBar;
        public OptionsController Settings;
        public EscMenuWindow EscMenu;
        public ConfirmWindow ConfirmWindow;
        public LogoWindow LogoWindow;
        public TutorialController Tutorial;
        public WindowController WindowController;
        public Camera CanvasCamera;

        /// <summary>
        /// Static so the same storage survives scene reloads; it is created only once, during the
        /// first application start in PrepareBack.
        /// </summary>
        private static LocalStorage _localStorage;

        private readonly System.Collections.Generic.Dictionary<Enums.SceneState, GameObject> _scenes = new System.Collections.Generic.Dictionary<Enums.SceneState, GameObject>();
        /// <summary>
        /// Maps each state to the root object that ActivateScene shows. Leaderboards has no entry
        /// of its own; ActivateScene routes it to the Encyclopedia object.
        /// </summary>
        private System.Collections.Generic.Dictionary<Enums.SceneState, GameObject> Scenes
        {
            get
            {
                // Filled on first use rather than in a constructor, because the serialized
                // GameObject fields are only assigned once Unity has built the component.
                if (!_scenes.Any())
                {
                    _scenes.Add(Enums.SceneState.Menu, Menu);
                    _scenes.Add(Enums.SceneState.SelectLevel, Select);
                    _scenes.Add(Enums.SceneState.Main, Main);
                    _scenes.Add(Enums.SceneState.FractionMenu, FractionMenu);
                    _scenes.Add(Enums.SceneState.Logo, Logo);
                    _scenes.Add(Enums.SceneState.Encyclopedia, Encyclopedia);
                }

                return _scenes;
            }
        }

        private static readonly Guid _menuSoundEventId = new Guid("a0f6c6f0-09c5-47d5-9477-8a81bb4a5eed");
        /// <summary>
        /// Static so the music keeps its state across a scene reload instead of being created
        /// again.
        /// </summary>
        private static FMOD.Studio.EventInstance _menuBackgroundSound;
        /// <summary>
        /// The state the next Awake enters. ChangeSceneInner overwrites it before a reload, so the
        /// reloaded scene opens directly in the requested state.
        /// </summary>
        private static Enums.SceneState _startScene = Enums.SceneState.Logo;

        /// <summary>
        /// Static, so after a reload it still holds the state that was active before; ChangeState
        /// compares it against the new state to decide what happens to the music.
        /// </summary>
        public static Enums.SceneState CurrentScene { get; private set; }
        /// <summary>
        /// True from SceneChangeStarted until SceneChangeEnded, covering the whole fade sequence.
        /// </summary>
        public bool SceneChanging { get; private set; }

        private void Awake()
        {
            if (!_isInstanceSet)
            {
                Instance = this;
                _isInstanceSet = true;
            }

            // An invalid handle means the music was never created in this run, so it is created
            // and started only once, not on every reload.
            if (!_menuBackgroundSound.isValid())
            {
                _menuBackgroundSound = FmodHelper.CreateInstance(new FMOD.GUID(_menuSoundEventId));
                _menuBackgroundSound.start();
            }

            // Activates the start state at once, while the fade effects are left to Start.
            ChangeState(_startScene);
        }

        /// <summary>
        /// Holds the fade or logo sequence that a later scene change may cut short;
        /// ChangeSceneInner stops it before starting a new transition.
        /// </summary>
        private static UnityEngine.Coroutine _interruptableCoroutine;
        /// <summary>
        /// Chooses the opening effect for _startScene: the logo sequence, the loading panel when
        /// resuming into Main, or a plain fade-out for any other state.
        /// </summary>
        private void Start()
        {
            if (_startScene == Enums.SceneState.Logo)
            {
                _interruptableCoroutine = StartCoroutine(ShowLogoAndLoadMenuCoroutine());
            }
            else if (_startScene == Enums.SceneState.Main)
            {
                _interruptableCoroutine = StartCoroutine(ShowLoadingScreenAndFadeOutCoroutine());
            }
            else
            {
                _interruptableCoroutine = StartCoroutine(FadeScreen.FadeOutCoroutine());
            }
        }

        /// <summary>
        /// Chooses where to go from the campaign state: no campaign leads to the faction menu, a
        /// campaign with no active node leads to level selection, and otherwise the active node
        /// decides the scene.
        /// </summary>
        public void StartOrContinueGame()
        {
            var campaign = Core.CampaignEnvironment.CampaignService.Campaign;
            if (campaign == null)
            {
                ChangeScene(Enums.SceneState.FractionMenu);
                return;
            }

            if (campaign.ActiveNode == null)
            {
                ChangeScene(Enums.SceneState.SelectLevel);
                return;
            }

            ChangeSceneOnActiveNode();
        }

        public void FinishCampaign()
        {
            var result = CampaignScope.CampaignService.TryFinishCampaign();
            ShowEncyclopediaCampaignResult(result);
        }

        /// <summary>
        /// Runs as a coroutine so the result pages are only filled after the Encyclopedia scene has
        /// been activated.
        /// </summary>
        public void ShowEncyclopediaCampaignResult(Bravator.Core.Domain.CampaignResult result)
        {
            StartCoroutine(LoadEncyclopediaCampaignResult(result));
        }

        /// <summary>
        /// Ends the mission and campaign scopes before the global scope restarts, then reloads the
        /// scene into Menu so every service is built again.
        /// </summary>
        public void ResetProgressAndLoadMenu(bool withSettingsReset = false)
        {
            MissionScope.End();
            Core.MissionEnvironment.End();
            CampaignScope.End();

            GlobalScope.Restart(withSettingsReset, GameDataManager.Instance.Settings.DemoAllMedievalCards, GameDataManager.Instance.Settings.WithAllBorealCards);
            PlayerOptionsManager.Instance.IsTutorialHidden = Bravator.Core.GameData.GameDataManager.Instance.Settings.HideTutorial;
            // Dropping the options instance makes PrepareBack create a new one from local storage
            // during the next state change.
            PlayerOptionsManager.Instance = null;

            ChangeScene(Enums.SceneState.Menu, true);
        }

        public void CloseLogoOnClick()
        {
            // Makes the screen opaque at once so the menu transition begins from a covered screen
            // instead of fading over the logo.
            FadeScreen.SetOpaque();
            ChangeScene(Enums.SceneState.Menu);
        }

        /// <summary>
        /// Expects an active node; StartOrContinueGame checks for it. A battle node opens Main, or
        /// the faction menu while a campaign question is pending, and any other node type opens
        /// level selection.
        /// </summary>
        public void ChangeSceneOnActiveNode()
        {
            var campaign = Core.CampaignEnvironment.CampaignService.Campaign;
            if (campaign.ActiveNode.Type == Bravator.Core.Domain.Enums.ActNodeType.Battle)
            {
                var scene = campaign.CurrentQuestion == null ? Enums.SceneState.Main : Enums.SceneState.FractionMenu;
                ChangeScene(scene);
            }
            else
            {
                ChangeScene(Enums.SceneState.SelectLevel);
            }
        }

        /// <summary>
        /// Returns at once; the transition runs as a coroutine on this component.
        /// </summary>
        public void ChangeScene(Enums.SceneState scene, bool withSceneReload = false)
        {
            StartCoroutine(ChangeSceneInner(scene, withSceneReload));
        }

        public void ShowAbandonConfirm()
        {
            ConfirmWindow.ShowWindow(null, "MenuAbandonChoice", OnAbandonConfirm);
        }

        /// <summary>
        /// In demo builds, abandoning during an active mission shows the demo end window instead of
        /// ending the run.
        /// </summary>
        private void OnAbandonConfirm()
        {
            if (GameDataManager.Instance.Settings.IsDemo && Core.MissionEnvironment.IsActive)
            {
                WindowController.DemoFinWindowWindow.Show();
            }
            else
            {
                var result = Core.CampaignEnvironment.CampaignService.AbandonRun();
                ShowEncyclopediaCampaignResult(result);
            }
        }

        public void ShowResetCampaignSaveOnStartContinueConfirm()
        {
            ConfirmWindow.ShowWindow("ResetCampaignSaveConfirmWindowTitle",
                "ResetCampaignSaveOnStartContinueConfirmWindowDescription",
                ResetCampaignSaveAndLoadMenu);
        }

        public void ShowResetCampaignSaveOnAbandonConfirm()
        {
            ConfirmWindow.ShowWindow("ResetCampaignSaveConfirmWindowTitle",
                "ResetCampaignSaveOnAbandonConfirmWindowDescription",
                ResetCampaignSaveAndLoadMenu);
        }

        /// <summary>
        /// Clears the campaign save first, then ends the scopes. Unlike ResetProgressAndLoadMenu,
        /// it does not restart the global scope before reloading into Menu.
        /// </summary>
        private void ResetCampaignSaveAndLoadMenu()
        {
            CampaignScope.ResetCampaignSave();
            MissionScope.End();
            Core.MissionEnvironment.End();
            CampaignScope.End();

            PlayerOptionsManager.Instance = null;
            ChangeScene(Enums.SceneState.Menu, true);
        }

        private IEnumerator ChangeSceneInner(Enums.SceneState scene, bool withSceneReload = false)
        {
            // Clicks are blocked from the very start, before any fade, until one of the inner
            // coroutines calls SceneChangeEnded.
            SceneChangeStarted();
            if (withSceneReload)
            {
                // Stored statically before the reload so the new scene's Awake and Start pick up
                // the requested state.
                _startScene = scene;
                yield return LoadBuildMainSceneCoroutine();
            }

            if (_interruptableCoroutine != null)
            {
                // Stops a pending logo sequence or fade-out so it cannot run against the fade this
                // transition starts.
                StopCoroutine(_interruptableCoroutine);
            }

            // Main takes the loading-screen path because it has to wait for the mission scene to
            // become ready; every other state uses the plain fade.
            yield return scene == Enums.SceneState.Main
                ? ChangeToMainSceneCoroutine()
                : ChangeSceneInnerCoroutine(scene);
        }

        /// <summary>
        /// Logo sequence: starts from an opaque screen, reveals the first logo for the configured
        /// delay, covers it, then does the same with the second logo for the delay it reports, and
        /// finally opens the menu.
        /// </summary>
        private IEnumerator ShowLogoAndLoadMenuCoroutine()
        {
            FadeScreen.SetOpaque();

            LogoWindow.ShowLogoJB();
            yield return FadeScreen.FadeOutCoroutine();
            yield return new WaitForSeconds(GameDataManager.Instance.Settings.LogoViewDelaySec);
            yield return FadeScreen.FadeInCoroutine();

            LogoWindow.ShowLogoCR(out var videoDelay);
            yield return FadeScreen.FadeOutCoroutine();
            yield return new WaitForSeconds(videoDelay);
            yield return FadeScreen.FadeInCoroutine();

            ChangeScene(Enums.SceneState.Menu);
        }

        /// <summary>
        /// Used when a reload resumes in Main: the loading panel shows under a transparent fade, is
        /// covered and hidden, and the scene is then revealed.
        /// </summary>
        private IEnumerator ShowLoadingScreenAndFadeOutCoroutine()
        {
            Loading.SetActive(true);
            FadeScreen.SetTransparent();
            
            yield return FadeScreen.FadeInCoroutine();
            Loading.SetActive(false);
            
            StartCoroutine(FadeScreen.FadeOutCoroutine());
        }

        /// <summary>
        /// Order matters here: the music and selection checks read CurrentScene before
        /// ActivateScene overwrites it with the new state.
        /// </summary>
        private void ChangeState(Enums.SceneState state)
        {
            // Leaving Menu or Main for any state other than Main starts the music again; entering
            // Main from any other state stops it with a fade-out. Example: Main to Menu restarts
            // the music, while Menu to Main stops it.
            if ((CurrentScene == Enums.SceneState.Menu && state != Enums.SceneState.Main)
                || (CurrentScene == Enums.SceneState.Main && state != Enums.SceneState.Main))
            {
                _menuBackgroundSound.start();
            }
            else if (CurrentScene != Enums.SceneState.Main && state == Enums.SceneState.Main)
            {
                _menuBackgroundSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            }

            if (CurrentScene == Enums.SceneState.Main)
            {
                // The selection is cleared whenever Main is left or re-entered, so a selection
                // from a mission does not leak into the next state.
                GlobalSelectObserver.ClearSelection();
            }

            // Services are prepared before the state's objects are activated, so those objects
            // find their scopes already running.
            PrepareBack(state);
            ActivateScene(state);

            var cameraObject = CanvasCamera.gameObject;
            // The canvas camera is used only by the menu-style states; Main runs without it.
            cameraObject.SetActive(state == Enums.SceneState.Menu || state == Enums.SceneState.FractionMenu ||
                                   state == Enums.SceneState.SelectLevel || state == Enums.SceneState.Logo ||
                                   state == Enums.SceneState.Leaderboards ||
                                   state == Enums.SceneState.Encyclopedia);

            if (state == Enums.SceneState.SelectLevel)
            {
                // The act-open update is skipped while a crown shop exists.
                if (CampaignScope.CampaignService.CrownShop == null)
                {
                    PlayerBar.OnActOpen();
                }
            }
            else if (state == Enums.SceneState.Main)
            {
                PlayerBar.OnMissionStarted();
            }

            // The player bar is shown only during level selection and inside a mission.
            PlayerBar.gameObject.SetActive(state == Enums.SceneState.SelectLevel || state == Enums.SceneState.Main);
        }

        /// <summary>
        /// Creates any missing global singletons, starting the application environment on the first
        /// call only, then matches the campaign and mission scopes to the target state and logs how
        /// long each step took.
        /// </summary>
        private void PrepareBack(Enums.SceneState state)
        {
            var sb = new StringBuilder();
            var stopwatch = Stopwatch.StartNew();

            // Each ??= and IsLoaded check makes repeated calls reuse what already exists, so only
            // the first state change pays the loading cost.
            YamlLoader.Instance ??= new YamlLoader();
            Mapper.Instance ??= new Mapper();

            if (!ApplicationEnvironment.IsStarted)
            {
                if (SteamManager.Initialized)
                {
                    if (Steamworks.SteamApps.GetCurrentBetaName(out var betaName, 128))
                        UnityEngine.Debug.Log(("SteamManager - SteamApps.GetCurrentBetaName: BETA branchName=" + betaName));
                    else
                        UnityEngine.Debug.Log("SteamManager - SteamApps.GetCurrentBetaName: PROD branch!");
                }
                else
                    UnityEngine.Debug.Log("SteamManager is not initialized!");

                string branchName = null;
                // branchName stays null when Steam is not initialized, because the &&
                // short-circuits before the beta-name query.
                ApplicationEnvironment.Start(
                    SteamManager.Initialized && Steamworks.SteamApps.GetCurrentBetaName(out branchName, 128),
                    branchName);

                UnityEngine.Debug.Log($"ApplicationEnvironment: {ApplicationEnvironment.Type}");

                UnityEngine.Debug.Log("Loading... Version " + ApplicationEnvironment.VersionString);

                _localStorage ??= new LocalStorage();
            }

            var innerSw = Stopwatch.StartNew();
            // Created after the application environment because it depends on _localStorage, which
            // is set up in that block.
            PlayerOptionsManager.Instance ??= new PlayerOptionsManager(_localStorage);

            if (!LocalizationDataManager.IsLoaded)
            {
                innerSw.Restart();
                // Localization is loaded in the language saved in the player options, so the
                // options must exist first.
                LocalizationDataManager.Init(YamlLoader.Instance, PlayerOptionsManager.Instance.SelectedLanguageCode);
                innerSw.Stop();
                sb.AppendLine($"Loading... LocalizationDataManager... {innerSw.ElapsedMilliseconds} ms passed");
            }

            if (GameDataManager.Instance == null)
            {
                innerSw.Restart();
                GameDataManager.Instance = new GameDataManager(YamlLoader.Instance);
                innerSw.Stop();
                sb.AppendLine($"Loading... GameDataManager... {innerSw.ElapsedMilliseconds} ms passed");

                // Runs only right after the GameDataManager is created, once localization has
                // already been loaded above.
                GameDataManager.Instance.ResetLocalizationCache();
            }

            UpdatePlayerResolution();

            sb.AppendLine(
                $"Resolution: {PlayerOptionsManager.Instance.SelectedResolution.Width}x{PlayerOptionsManager.Instance.SelectedResolution.Hight}");
            sb.AppendLine($"LowGraphics Enabled: {PlayerOptionsManager.Instance.EnableLowGraphics}");
            sb.AppendLine($"VSync Enabled: {PlayerOptionsManager.Instance.EnableVsync}");

            // Runs on every state change; TryInit is left to decide whether the global scope is
            // already set up.
            GlobalScope.TryInit(_localStorage, GameDataManager.Instance);
            // This setting can only force the tutorial to be hidden; it never clears a hidden flag
            // set by the player.
            if (GameDataManager.Instance.Settings.HideTutorial)
            {
                PlayerOptionsManager.Instance.IsTutorialHidden = true;
            }
            
            // Main gets both scopes; Menu and SelectLevel get the campaign scope with the mission
            // scope ended; FractionMenu, Logo, Encyclopedia and Leaderboards end both scopes.
            if (SceneRequiresCampaignEnvironment(state))
            {
                innerSw.Restart();
                CampaignScope.Start();
                innerSw.Stop();
                sb.AppendLine($"Loading... CampaignEnvironment... {innerSw.ElapsedMilliseconds} ms passed");

                if (SceneRequiresMissionEnvironment(state))
                {
                    innerSw.Restart();
                    StartMissionServices();
                    innerSw.Stop();
                    sb.AppendLine($"Loading... MissionEnvironment... {innerSw.ElapsedMilliseconds} ms passed");
                }
                else
                {
                    EndMissionScene();
                }
            }
            else
            {
                EndMissionScene();
                CampaignScope.End();
            }

            // A new observer is created on every change into a campaign state, and it is cleared
            // to null in all other states.
            GlobalBlockerObserver.Instance = SceneRequiresCampaignEnvironment(state)
                ? new GlobalBlockerObserver()
                : null;

            stopwatch.Stop();
            // The total is inserted at the top so the summary leads the log even though it is
            // measured last.
            sb.Insert(0, $"Loading... {state} / Back...  Total: {stopwatch.ElapsedMilliseconds} ms passed{System.Environment.NewLine}");
            UnityEngine.Debug.Log(sb.ToString());
        }

        private static void StartMissionServices()
        {
            // The variables produced by the mission scope feed the mission environment, so the two
            // must start in this order.
            MissionScope.Start(out var missionEnvVariables);
            Core.MissionEnvironment.Start(missionEnvVariables);
            UiMessenger.Start();
        }

        private static void EndMissionScene()
        {
            MissionScope.End();
            Core.MissionEnvironment.End();
            UiMessenger.End();
            MainController.End();
        }

        /// <summary>
        /// Every state that needs the mission environment also needs the campaign one, which keeps
        /// the nested checks in PrepareBack consistent.
        /// </summary>
        private static bool SceneRequiresCampaignEnvironment(Enums.SceneState state)
        {
            return SceneRequiresMissionEnvironment(state)
                   || state == Enums.SceneState.Menu
                   || state == Enums.SceneState.SelectLevel;
        }

        private static bool SceneRequiresMissionEnvironment(Enums.SceneState state)
        {
            return state == Enums.SceneState.Main;
        }

        private void ActivateScene(Enums.SceneState sceneState)
        {
            // CurrentScene keeps the requested state, even Leaderboards, while the loop below may
            // swap in another object.
            CurrentScene = sceneState;
            foreach (var scene in Scenes)
            {
                // Leaderboards reuses the Encyclopedia object, so for that state the Encyclopedia
                // object is the one left active.
                if (sceneState == Enums.SceneState.Leaderboards)
                {
                    sceneState = Enums.SceneState.Encyclopedia;
                }
                scene.Value.SetActive(scene.Key == sceneState);
            }
        }

        private void UpdatePlayerResolution()
        {
            // The current window size is added to the known resolutions when missing, so the
            // selected resolution always appears in that list.
            var resolution = new Bravator.Core.GameData.Models.ResolutionModel(Screen.width, Screen.height);
            if (!GameDataManager.Instance.Resolutions.Contains(resolution))
            {
                GameDataManager.Instance.AddResolution(resolution);
            }

            PlayerOptionsManager.Instance.SelectedResolution = resolution;
        }

        /// <summary>
        /// Covers the screen, shows the loading panel with the fade cleared, switches to Main, then
        /// waits for the mission scene before covering, hiding the panel and revealing the scene.
        /// </summary>
        private IEnumerator ChangeToMainSceneCoroutine()
        {
            yield return FadeScreen.FadeInCoroutine();
            Loading.SetActive(true);
            yield return FadeScreen.SetTransparentCoroutine();

            ChangeState(Enums.SceneState.Main);

            // Polls about once a frame until the mission controller exists and reports that its
            // scene is ready.
            while (MainController.Instance == null ||
                   !MainController.Instance.MainSceneIsReady)
            {
                yield return new WaitForSeconds(Time.deltaTime);
            }

            yield return FadeScreen.FadeInCoroutine();
            Loading.SetActive(false);

            // The fade-out is started without waiting, so clicks are unblocked while the screen is
            // still being revealed.
            StartCoroutine(FadeScreen.FadeOutCoroutine());

            SceneChangeEnded();
        }

        private IEnumerator ChangeSceneInnerCoroutine(Enums.SceneState scene)
        {
            yield return FadeScreen.FadeInCoroutine();

            WindowController.HideAllWindows();
            ChangeState(scene);

            // Stored so a following scene change can stop this fade-out if it is still running.
            _interruptableCoroutine = StartCoroutine(FadeScreen.FadeOutCoroutine());
            
            SceneChangeEnded();
        }
        
        private IEnumerator LoadBuildMainSceneCoroutine()
        {
            yield return FadeScreen.FadeInCoroutine();
            // When the reload will land in Main, the loading panel is set up now, matching what
            // Start shows after the reload.
            if (_startScene == Enums.SceneState.Main)
            {
                Loading.SetActive(true);
                FadeScreen.SetTransparent();
            }

            UnityEngine.Debug.LogWarning("SceneStateController - LoadBuildMainSceneCoroutine: SceneManager.LoadScene 'Main'");
            // Reloads the scene by build index; the static fields carry the requested state over
            // to the new instance.
            SceneManager.LoadScene(UiConstants.MainSceneIndex);
        }
        
        private IEnumerator LoadEncyclopediaCampaignResult(Bravator.Core.Domain.CampaignResult result)
        {
            // Waits for the whole transition, so the result pages are filled only after the
            // Encyclopedia object is active.
            yield return ChangeSceneInner(Enums.SceneState.Encyclopedia);
            Encyclopedia.GetComponent<SceneEncyclopedia.EncyclopediaController>().ShowCampaignResultPages(result);
        }

        private void SceneChangeStarted()
        {
            SceneChanging = true;
            // Shows the click-blocking overlay, so no input reaches the UI during the fades.
            Utils.UtilComponents.BlockMouseClickPrefab.Instance.Show();
        }

        private void SceneChangeEnded()
        {
            SceneChanging = false;
            Utils.UtilComponents.BlockMouseClickPrefab.Instance.Hide();
        }
    }
}
