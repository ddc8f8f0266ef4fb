/*
 * Coordinates the main scene's pop-up windows: it sends clicked entities to an info window, shows
 * the win or lose window either at once or after a countdown, and turns button clicks into scene
 * changes or a mission restart. A delayed window is requested by storing a duration and a window
 * type. Update then counts the duration down each frame through UpdateDelayShowWindow and opens
 * the win or lose window once it runs out. In demo mode, abandoning the run, or continuing once
 * the demo campaign is finished, leads to the demo-finish window instead of level selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SceneMain.ObjectInfos;
using Utils;
using SceneMain.Windows;
using SceneMain.Windows.ObjectInfo;
using Bravator.Core;
using Bravator.Core.Domain.PlayerDecks;
using Bravator.Core.Domain.Quests;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Windows.VillageCaptured;
using UnityEngine;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain
{
    public class WindowController : MonoBehaviour
    {
        private enum WindowType
        {
            Win,
            Lose
        }

        [SerializeField]
        private MissionCardSelectWindow _missionCardSelectWindow;

        /// <summary>
        /// Seconds left before the pending window opens; UpdateDelayShowWindow lowers it by the
        /// frame time.
        /// </summary>
        private float _showWindowDelayTime;
        /// <summary>
        /// The window waiting for the countdown; null means nothing is pending, and Update then
        /// does nothing.
        /// </summary>
        private WindowType? _windowTypeShownAfterDelay;

        /// <summary>
        /// Set true when TryShowInfoWindow opens either info window and false by HideInfoWindow; it
        /// stays unchanged when no window opens.
        /// </summary>
        public bool InfoWindowIsActive { get; set; }

        public WinLoseWindow WinLoseWindow;
        public DemoFinController DemoFinWindowWindow;
        public VaultWindow VaultWindow;
        public VillageCapturedWindow VillageCapturedWindow;

        public void Update()
        {
            if (_windowTypeShownAfterDelay.HasValue)
            {
                UpdateDelayShowWindow();
                // In demo mode the pending type is cleared after a single tick, so a window
                // requested with a positive delay is never opened by this path.
                if (GameDataManager.Instance.Settings.IsDemo)
                {
                    _windowTypeShownAfterDelay = null;
                }
            }
        }
        
        public void ShowDeckCards()
        {
            ShowCardsWindow.Instance.ShowDeckCards();
        }

        public void ShowDiscardedCards()
        {
            ShowCardsWindow.Instance.ShowDiscardedCards();
        }

        public void TryShowInfoWindow(IEntity infoObject)
        {
            // Entities that carry quests go to the vault info window and return early. Any other
            // entity is turned into object info by the factory, and a null result opens nothing.
            if (infoObject is IEntityWithQuests quest)
            {
                VaultInfoWindow.Instance.Open(quest);
                InfoWindowIsActive = true;
                return;
            }

            IObjectInfo objectInfo = ObjectInfoFactory.GetObjectInfo(infoObject);
            if (objectInfo != null)
            {
                ObjectInfoWindow.Instance.Open(objectInfo);
                InfoWindowIsActive = true;
            }
        }

        public void HideInfoWindow()
        {
            // Both windows are closed without checking which one is open.
            ObjectInfoWindow.Instance.Close();
            VaultInfoWindow.Instance.Close();
            InfoWindowIsActive = false;
        }

        public void ShowWinWindow(float delay = 0)
        {
            // A delay of zero or below shows the win window at once; a positive delay is counted
            // down in Update.
            if (delay > 0)
            {
                ShowWindowWithDelay(delay, WindowType.Win);
            }
            else
            {
                WinLoseWindow.TryShowWin();
            }
        }

        public void ShowLoseWindow(BravatorBossModel missionBossModel)
        {
            // Only a boss of type Fail_If_Reaches_Target delays the lose window; a null boss or
            // any other type shows it straight away.
            if (missionBossModel != null && missionBossModel.Type == BossType.Fail_If_Reaches_Target)
            {
                // Parsing with the invariant culture reads "1.5" the same on any device locale. A
                // value that is not a number makes Parse throw.
                var finalPathStepTime = float.Parse(missionBossModel.Settings["FinalPathStepTime"], CultureInfo.InvariantCulture);
                var finalPathStepLength = int.Parse(missionBossModel.Settings["FinalPathStepLength"], CultureInfo.InvariantCulture);
                // Example: a FinalPathStepLength of 5 and a FinalPathStepTime of 1.5 give 5 × 1.5
                // + 10 = 17.5 seconds.
                var delay = finalPathStepLength * finalPathStepTime + 10; // 10 сек задержка перед окном поражения
                ShowWindowWithDelay(delay, WindowType.Lose);
            }
            else
            {
                WinLoseWindow.TryShowLose();
            }
        }

        public void HideAllWindows()
        {
            CardSelectWindow.Instance.HideWindow();
        }

        public void OnCLick_AbandonRun()
        {
            if (GameDataManager.Instance.Settings.IsDemo)
            {
                WinLoseWindow.Close();
                DemoFinWindowWindow.Show();
            }
            else
            {
                SceneStateController.Instance.ShowAbandonConfirm();
            }
            
        }
        
        public void WinLose_OnClick_Continue()
        {
            WinLoseWindow.Close();
            // The result window is closed first. The demo-finish window needs both the demo
            // setting and a finished demo campaign; otherwise play returns to level selection.
            if (GameDataManager.Instance.Settings.IsDemo && Core.CampaignEnvironment.CampaignService.Campaign.IsDemoFinished)
            {
                DemoFinWindowWindow.Show();
            }
            else
            {
                SceneStateController.Instance.ChangeScene(Enums.SceneState.SelectLevel, true);
            }
        }

        public void OnCLick_Quit()
        {
            SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
        }

        public void OnCLick_Next()
        {
            SceneStateController.Instance.ChangeScene(Enums.SceneState.SelectLevel, true);
        }

        public void OnCLick_Retry()
        {
            MainController.Instance.RestartMission();
        }

        public void ShowMissionCardsPreselectWindow(HashSet<Guid> cardsToShow, int maxNumberOfPreselectedCards, int minNumberOfPreselectedCards, Action<HashSet<Guid>> confirmAction)
        {
            _missionCardSelectWindow.ShowWindow(cardsToShow, maxNumberOfPreselectedCards, minNumberOfPreselectedCards, confirmAction);
        }

        /// <summary>
        /// A new request replaces any pending one, so only the last window type and delay count.
        /// </summary>
        private void ShowWindowWithDelay(float delay, WindowType type)
        {
            _showWindowDelayTime = delay;
            _windowTypeShownAfterDelay = type;
        }

        private void UpdateDelayShowWindow()
        {
            // Counting down by Time.deltaTime opens the window on the first frame after the value
            // reaches zero or below. Example: 0.05 left with a 0.1 delta becomes -0.05, and the
            // window opens on the next frame. The pending type is not cleared here, so afterwards
            // the matching Try call repeats on each frame.
            if (_showWindowDelayTime > 0)
            {
                _showWindowDelayTime -= Time.deltaTime;
            }
            else
            {
                switch (_windowTypeShownAfterDelay)
                {
                    case WindowType.Win:
                        WinLoseWindow.TryShowWin();
                        break;
                    case WindowType.Lose:
                        WinLoseWindow.TryShowLose();
                        break;
                    // Not reached from Update, which only calls this method while a type is
                    // pending.
                    default:
                        throw new Exception(string.Format("Wrong window type {0}", _windowTypeShownAfterDelay));
                }
            }
        }
    }
}
