/*
 * Reads keyboard and mouse input each frame and turns named key bindings from
 * GameDataManager.PlayerKeys into game actions, depending on the current scene. Escape, Space and
 * tile-confirm presses go first to subscribers of the matching event; the controller's default
 * action runs only when no one is subscribed. Hold-style toggles for border hints and health bars
 * track their own flags, so show and hide run once per change. A binding fires if any of its keys
 * matches its press type.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain;
using SceneMain.Messengers;
using SceneMain.Windows;
using UnityEngine;
using Core;
using Enums;
using SelectMenu;
using Utils.UtilComponents;

namespace Utils
{
    /// <summary>
    /// Awake stores this component as the static Instance, so the last one to wake replaces any
    /// earlier one.
    /// </summary>
    public class InputController : MonoBehaviour
    {
        public static InputController Instance { get; private set; }
        
        /// <summary>
        /// A handler on these key events replaces that key's default action rather than adding to
        /// it.
        /// </summary>
        public event EventHandler OnSpacePressed;
        public event EventHandler OnEscapePressed;
        public event EventHandler OnShowCanvas;
        public event EventHandler OnHideCanvas;
        public event EventHandler OnTileConfirmPressed;

        /// <summary>
        /// Last mouse position as a world Point, updated only in the Main scene.
        /// </summary>
        private Point _mouseLocation;
        /// <summary>
        /// Record whether hints and health bars are currently shown by held keys, so Show and Hide
        /// are called only when the state changes.
        /// </summary>
        private bool _showingHints;
        private bool _showingHealthBar;
        /// <summary>
        /// Canvas visibility toggled by the F6 cheat; starts visible.
        /// </summary>
        private bool _canvasIsVisible = true;

        private void Awake()
        {
            Instance = this;
        }

        // Update is called once per frame
        public void Update()
        {
            // Read once up front; every cheat key below requires this flag.
            var cheatsEnabled = GameDataManager.Instance.Settings.CheatsEnabled;
            // No input at all is handled while a scene change is in progress.
            if (SceneStateController.Instance.SceneChanging)
            {
                return;
            }

            // Escape works in every scene except the logo and loading screens.
            if(SceneStateController.CurrentScene != Enums.SceneState.Logo && SceneStateController.CurrentScene != Enums.SceneState.Loading)
            {
                var invocationListEscape = GameDataManager.Instance.PlayerKeys["InvocationListEscape"];
                if (PlayerKeyInput(invocationListEscape))
                {
                    // With at least one subscriber, Escape goes only to the subscribers; with
                    // none, the escape menu toggles instead.
                    if (OnEscapePressed?.GetInvocationList().Length > 0)
                    {
                        OnEscapePressed?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        SceneStateController.Instance.EscMenu.ChangeWindowState();
                    }
                }
            }

            if (Enums.SceneState.Main == SceneStateController.CurrentScene)
            {
                // Broadcasts only when the mouse moves onto a different point, not every frame.
                if (TryUpdateMouseLocation())
                {
                    UiMessenger.Instance.Invoke(new MouseLocationChangedEventArgs());
                }

                var invocationListSpace = GameDataManager.Instance.PlayerKeys["InvocationListSpace"];
                if (PlayerKeyInput(invocationListSpace))
                {
                    if (OnSpacePressed?.GetInvocationList().Length > 0)
                    {
                        OnSpacePressed?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        // Space's default action is the same play/pause toggle as the
                        // PlayPauseGame binding.
                        PlayPauseGame();
                    }
                }

                var tileRotate = GameDataManager.Instance.PlayerKeys["TileRotate"];
                if (PlayerKeyInput(tileRotate))
                {
                    // Rotate and confirm act on the current draft tile and, unlike the keys in the
                    // block below, are not gated by the UI blocker.
                    MainController.Instance.TileController.GetCurrentDraftTilePrefab().OnClick_Rotate();
                }

                var tileConfirm = GameDataManager.Instance.PlayerKeys["TileConfirm"];
                if (PlayerKeyInput(tileConfirm))
                {
                    if (OnTileConfirmPressed?.GetInvocationList().Length > 0)
                    {
                        OnTileConfirmPressed?.Invoke(this, EventArgs.Empty);
                    }
                    else
                    {
                        MainController.Instance.TileController.GetCurrentDraftTilePrefab().OnClick_Confirm();
                    }
                }

                var showBorderHints = GameDataManager.Instance.PlayerKeys["ShowBorderHints"];
                // Hints stay shown while the binding matches and the UI is unblocked, and hide on
                // the first frame either condition fails; with a KEY press type this works as
                // hold-to-show.
                if (!GlobalBlockerObserver.Instance.UiBlocked && PlayerKeyInput(showBorderHints))
                {
                    if (!_showingHints)
                    {
                        _showingHints = true;
                        TileHintController.Instance.ShowHints();
                    }
                }
                else if (_showingHints)
                {
                    _showingHints = false;
                    TileHintController.Instance.HideHints();
                }

                var showHealthBar = GameDataManager.Instance.PlayerKeys["ShowHealthBar"];
                // Same hold-to-show pattern, applied to all health bars.
                if (!GlobalBlockerObserver.Instance.UiBlocked && PlayerKeyInput(showHealthBar))
                {
                    if (!_showingHealthBar)
                    {
                        _showingHealthBar = true;
                        MainController.Instance.HealthViewController.ShowAll();
                    }
                }
                else if (_showingHealthBar)
                {
                    _showingHealthBar = false;
                    MainController.Instance.HealthViewController.HideAll();
                }

                // Everything in this block is skipped while the UI is blocked.
                if (!GlobalBlockerObserver.Instance.UiBlocked)
                {
                    var tryRaycastSelect = GameDataManager.Instance.PlayerKeys["TryRayCastSelect"];
                    if (PlayerKeyInput(tryRaycastSelect))
                    {
                        MainController.Instance.RayCastController.Click();
                    }

                    var tryRayCastDeselect = GameDataManager.Instance.PlayerKeys["TryRayCastDeselect"];
                    if (PlayerKeyInput(tryRayCastDeselect))
                    {
                        MainController.Instance.RayCastController.UnlockAndClearSelection();
                    }

                    var showDiscardCards = GameDataManager.Instance.PlayerKeys["ShowDiscardCards"];
                    if (PlayerKeyInput(showDiscardCards))
                    {
                        MainController.Instance.WindowController.ShowDiscardedCards();
                    }

                    var showDeckCards = GameDataManager.Instance.PlayerKeys["ShowDeckCards"];
                    if (PlayerKeyInput(showDeckCards))
                    {
                        MainController.Instance.WindowController.ShowDeckCards();
                    }

                    var playPauseGame = GameDataManager.Instance.PlayerKeys["PlayPauseGame"];
                    if (PlayerKeyInput(playPauseGame))
                    {
                        PlayPauseGame();
                    }
                    
                    var redraw = GameDataManager.Instance.PlayerKeys["Redraw"];
                    if (PlayerKeyInput(redraw))
                    {
                        // Redraw goes through the transaction service rather than a direct call.
                        MissionEnvironment.TransactionService.Process(new RedrawTransaction(), null);
                    }

                    var speedX1 = GameDataManager.Instance.PlayerKeys["SpeedX1"];
                    if (PlayerKeyInput(speedX1))
                    {
                        // Each speed key sets one fixed speed; the keys do not cycle.
                        TimeController.PlayerSetSpeedX1Game();
                    }

                    var speedX2 = GameDataManager.Instance.PlayerKeys["SpeedX2"];
                    if (PlayerKeyInput(speedX2))
                    {
                        TimeController.PlayerSetSpeedX2Game();
                    }

                    var speedX3 = GameDataManager.Instance.PlayerKeys["SpeedX3"];
                    if (PlayerKeyInput(speedX3))
                    {
                        TimeController.PlayerSetSpeedX3Game();
                    }
                    var discardCardOnDiscardDeck = GameDataManager.Instance.PlayerKeys["DiscardCardOnDiscardDeck"];
                    // Discarding by key also requires the DiscardCardOnDiscardDeck setting, not
                    // just the binding.
                    if (PlayerKeyInput(discardCardOnDiscardDeck)
                        && GameDataManager.Instance.Settings.DiscardCardOnDiscardDeck)
                    {
                        MainController.Instance.DiscardCurrentSelectedCard();
                    }

                    var showCampaignMap = GameDataManager.Instance.PlayerKeys["ShowCampaignMap"];
                    if (PlayerKeyInput(showCampaignMap))
                    {
                        MapViewer.Instance.ChangeState();
                    }

                    // The F1 to F6 cheats use fixed keys rather than bindings, and work only in
                    // Main with the UI unblocked.
                    if (cheatsEnabled && Input.GetKeyDown(KeyCode.F1))
                    {
                        MainController.Instance.AutoWin();
                    }

                    if (cheatsEnabled && Input.GetKeyDown(KeyCode.F2))
                    {
                        MissionEnvironment.MissionService.ForceLose();
                    }

                    if (cheatsEnabled && Input.GetKeyDown(KeyCode.F3))
                    {
                        MainController.Instance.RestartMission();
                    }

                    if (cheatsEnabled && Input.GetKeyDown(KeyCode.F4))
                    {
                        MainController.Instance?.ChangeDebugImmune();
                    }

                    if (cheatsEnabled && Input.GetKeyDown(KeyCode.F5))
                    {
                        FlowFieldDebugComponent.Instance.UpdateView();
                    }

                    if (cheatsEnabled && Input.GetKeyDown(KeyCode.F6))
                    {
                        // F6 flips between hiding and showing the health views and canvases;
                        // canvas handlers receive a null sender.
                        if (_canvasIsVisible)
                        {
                            MainController.Instance.HealthViewController.DisableAll();
                            OnHideCanvas?.Invoke(null, EventArgs.Empty);
                        }
                        else
                        {
                            MainController.Instance.HealthViewController.EnableAll();
                            OnShowCanvas?.Invoke(null, EventArgs.Empty);
                        }

                        _canvasIsVisible = !_canvasIsVisible;
                    }
                }
            }

            // Card windows open in both Main and level selection; pressing either binding while
            // the window is visible hides it, whatever it is showing.
            if (Enums.SceneState.Main == SceneStateController.CurrentScene
                || Enums.SceneState.SelectLevel == SceneStateController.CurrentScene)
            {
                var showPlayerCards = GameDataManager.Instance.PlayerKeys["ShowPlayerCards"];
                if (PlayerKeyInput(showPlayerCards))
                {
                    if (SceneMain.Windows.ShowCardsWindow.Instance.IsVisible)
                    {
                        SceneMain.Windows.ShowCardsWindow.Instance.HideWindow();
                    }
                    else
                    {
                        SceneMain.Windows.ShowCardsWindow.Instance.ShowPlayerCards();
                    }
                }

                var showBravatorDeck = GameDataManager.Instance.PlayerKeys["ShowBravatorDeck"];
                if (PlayerKeyInput(showBravatorDeck))
                {
                    if (SceneMain.Windows.ShowCardsWindow.Instance.IsVisible)
                    {
                        SceneMain.Windows.ShowCardsWindow.Instance.HideWindow();
                    }
                    else
                    {
                        SceneMain.Windows.ShowCardsWindow.Instance.ShowBravatorCards();
                    }
                }
            }

            // These cheats run in any scene that is not changing; F9 and F10 also need an active
            // mission.
            if (cheatsEnabled && Input.GetKeyDown(KeyCode.F11))
            {
                ShowPlayerData.Activate();
            }

            if (cheatsEnabled && Input.GetKeyDown(KeyCode.Keypad7))
            {
                MissionEnvironment.MissionService?.KillAllNonMainPlayerBuildings();
            }

            if (cheatsEnabled && Input.GetKeyDown(KeyCode.Keypad8))
            {
                MissionEnvironment.MissionService?.RestoreAllNonMainPlayerBuildings();
            }

            if (cheatsEnabled && MissionEnvironment.IsActive && Input.GetKeyDown(KeyCode.F10))
            {
                MissionEnvironment.BravatorService?.KillAllBravator();
            }

            if (cheatsEnabled && MissionEnvironment.IsActive && Input.GetKeyDown(KeyCode.F9))
            {
                FogController.Instance.ShowHide();
            }
        }

        /// <summary>
        /// Toggles player pause based on TimeController's current pause state.
        /// </summary>
        public static void PlayPauseGame()
        {
            if (TimeController.IsPlayerOnPause)
            {
                TimeController.PlayerUnPauseGame();
            }
            else
            {
                TimeController.PlayerPauseGame();
            }
        }

        /// <summary>
        /// Returns true if any key in the binding matches its press type this frame; an empty key
        /// list returns false.
        /// </summary>
        public static bool PlayerKeyInput(PlayerKeyModel model)
        {
            foreach (var playerKey in model.Keys)
            {
                if (KeyPressCheck(playerKey))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when location is within one unit of the last mouse location on both axes, diagonals
        /// included: with the mouse at (5,5), (4,6) passes but (3,5) does not. It relies on the
        /// value stored by TryUpdateMouseLocation, which runs only in the Main scene.
        /// </summary>
        public bool LocationInActiveCollider2DZone(Point location)
        {
            if (location == _mouseLocation) return true;
            
            return _mouseLocation.X - 1 <= location.X
                   && _mouseLocation.X + 1 >= location.X
                   && _mouseLocation.Y - 1 <= location.Y
                   && _mouseLocation.Y + 1 >= location.Y;
        }

        private static bool KeyPressCheck(KeyValuePair<KeyCode, PlayerKeyPressType> playerKey)
        {
            // KEY_DOWN and KEY_UP match only on the frame of the change, while KEY matches every
            // frame the key is held; an unknown press type throws.
            return playerKey.Value switch
            {
                PlayerKeyPressType.KEY_DOWN => Input.GetKeyDown(playerKey.Key),
                PlayerKeyPressType.KEY_UP => Input.GetKeyUp(playerKey.Key),
                PlayerKeyPressType.KEY => Input.GetKey(playerKey.Key),
                _ => throw new Exception($"Unexpected player key press mode {playerKey.Value}")
            };
        }

        /// <summary>
        /// Converts the mouse position to world space with the 2D camera, then to a Point; stores
        /// it and returns true only when it differs from the last one.
        /// </summary>
        private bool TryUpdateMouseLocation()
        {
            var mouseLocation =
                MainController.Instance.Camera2DController.Camera.ScreenToWorldPoint(
                    Input.mousePosition).Convert2DPositionToPoint();

            if (_mouseLocation == mouseLocation)
            {
                return false;
            }

            _mouseLocation = mouseLocation;
            return true;
        }
    }
}
