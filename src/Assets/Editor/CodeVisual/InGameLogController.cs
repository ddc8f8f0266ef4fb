/*
 * Shows a capped list of messages for in-game events during a mission and lets the player expand
 * it into a scrollable window. Awake creates the prefab pool and registers the controller with the
 * toggle button. OnMissionInit collapses the window and subscribes to the mission messenger, the
 * button and mission finish, and OnDisable removes those handlers. Each incoming event that has a
 * log message code becomes a typed log entry bound to a pooled prefab, and the oldest entry is
 * evicted at the configured maximum. Hover and the toggle button switch between a collapsed view,
 * where the earlier entries are deselected, and an expanded view where every entry is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.InGameEventParameters;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Containers;
using SceneMain.Prefabs.Ui;
using SceneMain.Components;
using SceneMain.InGameLogEntries;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SceneMain
{
    public class InGameLogController : MissionMonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IOnMissionInitConsumer
    {
        /// <summary>
        /// Kept in arrival order: index 0 is the oldest entry and the one evicted, and the last
        /// item is the newest.
        /// </summary>
        private readonly List<InGameLogPrefab> _activeLogs = new List<InGameLogPrefab>();
        
        private bool _isHoveringOverLog;
        /// <summary>
        /// Set by the log prefabs through LogPrefabHoverIn and LogPrefabHoverOut, separately from
        /// hover over the controller's own area.
        /// </summary>
        private bool _isHoveringOverLogPrefab;
        
        [SerializeField] private RectTransform _rectTransform;
        /// <summary>
        /// Applied as the height of _rectTransform.sizeDelta when the window is expanded or
        /// collapsed.
        /// </summary>
        [SerializeField] private int _activeHeight;
        [SerializeField] private int _inactiveHeight;
        [SerializeField] private InGameLogPrefab _inGameLogPrefab;
        [SerializeField] private Transform _activeLogsContainer;
        [SerializeField] private CanvasGroup _activeLogsElements;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private CanvasGroup _visibleElements;
        [SerializeField] private Transform _cardPreviewContainer;
        
        [SerializeField] private ActivateLogWindowButton _activateLogWindowButton;
        private ObjectContainer<InGameLogPrefab> _logPrefabsContainer;
        
        private bool _windowIsActive;
        public bool WindowIsActive => _windowIsActive;
        
        /// <summary>
        /// False whenever the window is collapsed, even if the pointer is over it.
        /// </summary>
        public bool IsHoveringOverLog => _windowIsActive && (_isHoveringOverLog || _isHoveringOverLogPrefab);
        
        /// <summary>
        /// Assigned in Awake, so if several instances exist the last one to awaken is the one
        /// returned.
        /// </summary>
        public static InGameLogController Instance { get; private set; }

        public override void Awake()
        {
            base.Awake();
            _logPrefabsContainer = new ObjectContainer<InGameLogPrefab>();
            
            _activateLogWindowButton.Init(this);
            
            Instance = this;
        }
        
        public void OnMissionInit()
        {
            // Runs before the subscriptions, so the window always starts a mission collapsed.
            DeactivateWindow();
            
            _activateLogWindowButton.OnClick.AddListener(OnActivateLogWindowButtonClicked);
            Core.MissionEnvironment.MissionMessenger.OnInGameEventAppeared += MissionMessenger_OnInGameEventAppeared;
            MainController.Instance.OnMissionFinished += OnMissionFinished;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Needs at least two entries; with zero or one entry, hovering only sets the flag.
            if (_activeLogs.Count > 1)
            {
                _activateLogWindowButton.Activate();
                ActivateLastLogEntry();
            }

            _isHoveringOverLog = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // While the window is expanded, leaving it keeps the button and the selection as they
            // are.
            if (_windowIsActive == false)
            {
                _activateLogWindowButton.Deactivate();
                DeactivateLastLogEntry();
            }
            
            _isHoveringOverLog = false;
        }
        
        public void LogPrefabHoverIn() => 
            _isHoveringOverLogPrefab = true;

        public void LogPrefabHoverOut() => 
            _isHoveringOverLogPrefab = false;

        public void ActivateLastLogEntry()
        {
            InGameLogPrefab lastLog = _activeLogs.LastOrDefault();
            lastLog?.ActivateSelection();
        }
        
        public void DeactivateLastLogEntry()
        {
            InGameLogPrefab lastLog = _activeLogs.LastOrDefault();
            lastLog?.DeactivateSelection();
        }

        private void OnMissionFinished()
        {
            // Deactivating the object triggers OnDisable, which removes the subscriptions made in
            // OnMissionInit.
            gameObject.SetActive(false);
            _activateLogWindowButton.gameObject.SetActive(false);
            _activeLogsContainer.gameObject.SetActive(false);
        }

        private void MissionMessenger_OnInGameEventAppeared(object sender, InGameEventAppearedEventArgs e)
        {
            InGameEventModel inGameEventModel =
                Bravator.Core.Domain.Environments.GlobalScope.GameDataManager.InGameEvents.GetItem(e.InGameEventCode);

            // Events without a log message code produce no entry.
            if (String.IsNullOrEmpty(inGameEventModel.LogMessageCode))
                return;

            // The oldest entry is evicted before the new one is added, so the count stays at the
            // maximum. For example, with a maximum of 20 and 20 entries, the count drops to 19 and
            // then returns to 20.
            if (_activeLogs.Count >= Bravator.Core.Domain.Environments.GlobalScope.GameDataManager.UiSettings.MaxInGameLogsAmount)
            {
                DeactivateLog(_activeLogs[0]);
            }

            ILogEntry logEntry = CreateLogEntry(inGameEventModel, e.Parameters);
            ActivateLog(logEntry);
            
            // When collapsed, the view snaps to the bottom so the newest entry shows; when
            // expanded, the player's scroll position is kept.
            if (_windowIsActive == false) 
                _scrollRect.verticalNormalizedPosition = 0;
        }

        private ILogEntry CreateLogEntry(InGameEventModel inGameEventModel, IInGameEventParameters parameters)
        {
            ILogEntry logEntry;
            
            // Each code selects an entry type and casts the parameters to that type's expected
            // class. A mismatched parameter object throws InvalidCastException. A code not listed
            // throws ArgumentOutOfRangeException, even if it has a log message code.
            switch (inGameEventModel.Code)
            {
                case InGameEventCode.VaultOpening:
                    logEntry = new VaultLogEntry(inGameEventModel, (VaultInGameEventParameters)parameters);
                    break;
                case InGameEventCode.QuestKeeperChapterFinished:
                    logEntry = new QuestKeeperLogEntry(inGameEventModel, (QuestLineInGameEventParameters)parameters);
                    break;
                case InGameEventCode.TowerWaveFinished:
                case InGameEventCode.SpaceWaveFinished:
                case InGameEventCode.SupplyWaveFinished:
                    logEntry = new WaveLogEntry(inGameEventModel, (WaveInGameEventParameters)parameters);
                    break;
                case InGameEventCode.BravatorCardPlayed:
                    logEntry = new BravatorCardLogEntry(inGameEventModel, (BravatorCardPlayedInGameEventParameters)parameters);
                    break;
                case InGameEventCode.BuffOfferAdded:
                case InGameEventCode.BuffBonusChanged:
                    logEntry = new BuffLogEntry(inGameEventModel, (BuffInGameEventParameters)parameters);
                    break;
                case InGameEventCode.FatigueChanged:
                    logEntry = new FatigueLogEntry(inGameEventModel, (FatigueChangedInGameEventParameters)parameters);
                    break;
                case InGameEventCode.AdviserPlayCard:
                    logEntry = new AdviserPlayCardLogEntry(inGameEventModel, (AdviserPlayCardInGameEventParameters)parameters);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return logEntry;
        }

        private void ActivateLog(ILogEntry logEntry)
        {
            // The pool provides the prefab, with a factory that instantiates _inGameLogPrefab, and
            // the new entry is placed under _activeLogsContainer.
            InGameLogPrefab log = _logPrefabsContainer.ActivateItem(() => Instantiate(_inGameLogPrefab), _activeLogsContainer);
            // Passing _windowIsActive lets the new entry start in the window's current state.
            log.Init(logEntry, _windowIsActive, _cardPreviewContainer);
            _activeLogs.Add(log);
        }

        private void DeactivateLog(InGameLogPrefab log)
        {
            // The prefab is taken out of the list before it goes back to the pool, so _activeLogs
            // holds only entries in use.
            _activeLogs.Remove(log);
            _logPrefabsContainer.DeactivateItem(log);
        }

        private void OnActivateLogWindowButtonClicked()
        {
            // The button toggles the window: a click while expanded collapses it, otherwise it
            // expands.
            if (_windowIsActive)
            {
                DeactivateWindow();
                return;
            }
            
            ActivateWindow();
        }

        private void ActivateWindow()
        {
            // Expanding selects every entry, not just the newest.
            foreach (InGameLogPrefab log in _activeLogs)
            {
                log.ActivateSelection();
            }
            
            SetVisibleElementsAlpha(1);
            RaycastInteractionWithLogsSetActive(true);
            _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _activeHeight);
            _scrollRect.enabled = true;
            _windowIsActive = true;
        }

        private void DeactivateWindow()
        {
            // The loop stops at Count - 1, so the newest entry keeps its current selection; with
            // zero or one entry it does nothing.
            for (int i = 0; i < _activeLogs.Count - 1; i++)
            {
                _activeLogs[i].DeactivateSelection(true);
            }

            SetVisibleElementsAlpha(0);
            RaycastInteractionWithLogsSetActive(false);
            _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _inactiveHeight);
            // The scroll position is reset to the bottom before scrolling is disabled, so the
            // collapsed view shows the newest entry.
            _scrollRect.verticalNormalizedPosition = 0;
            _scrollRect.enabled = false;
                
            if (_windowIsActive)
            {
                _windowIsActive = false;
            }
        }

        private void SetVisibleElementsAlpha(float value) => _visibleElements.alpha = value;

        private void RaycastInteractionWithLogsSetActive(bool value)
        {
            // Writes only when the value differs.
            if(_activeLogsElements.blocksRaycasts != value)
                _activeLogsElements.blocksRaycasts = value;
        }

        private void OnDisable()
        {
            // The button listener is removed every time, but the messenger and mission-finish
            // handlers are removed only while the messenger still exists.
            _activateLogWindowButton.OnClick.RemoveListener(OnActivateLogWindowButtonClicked);
    
            if (Core.MissionEnvironment.MissionMessenger != null)
            {
                Core.MissionEnvironment.MissionMessenger.OnInGameEventAppeared -= MissionMessenger_OnInGameEventAppeared;
                MainController.Instance.OnMissionFinished -= OnMissionFinished;
            }
        }
    }
}
