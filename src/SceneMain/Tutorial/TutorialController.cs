/*
 * Runs the mission tutorial window and shows tutorial events raised during a mission.
 * StartMissionTutorial registers for tutorial events unless the settings hide them. Then, unless
 * the player already closed the tutorial, it opens the window at the lowest step code and holds a
 * full input blocker until HideWindow. Events received through Consume go into a queue and are
 * shown one at a time in the NotifyWindow, each close moving on to the next one. Deactivate
 * removes the event registration.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Global;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.TutorialEvents;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SceneMain.Messengers;
using SceneMain.Windows;
using Utils;
using Button = UnityEngine.UI.Button;

namespace SceneTutorial
{
    public class TutorialController : EntityPrefab, IMissionEventConsumer<TutorialEventRaisedEventArgs>
    {
        [SerializeField] private Image _image;
        [SerializeField] private Text _description;

        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _skipButton;
        [SerializeField] private Button _closeButton;

        [SerializeField] private NotifyWindow _notifyWindow;

        private int _currentStepCode;
        /// <summary>
        /// The head of the queue is the event currently on screen; it is removed only when the
        /// window closes.
        /// </summary>
        private readonly Queue<ITutorialEvent> _tutorialEventsToShow = new();

        public NotifyWindow NotifyWindow => _notifyWindow;

        private void OnEnable()
        {
            InputController.Instance.OnEscapePressed += OnEscapePressed;
        }

        private void Start()
        {
            _skipButton.onClick.AddListener(() => Close_onClick());
            _nextButton.onClick.AddListener(() => Next_onClick());
            _closeButton.onClick.AddListener(() => Close_onClick());
        }

        public void StartMissionTutorial(bool ignoreHidden = false)
        {
            if (!GameDataManager.Instance.Settings.HideTutorial)
            {
                MissionEnvironment.MissionMessenger?.Register<TutorialEventRaisedEventArgs>(MissionEvent.TutorialEventRaised, this);
            }
            
            // HideWindow sets this flag, so once the window has been closed it only reopens when
            // ignoreHidden is true.
            if (!ignoreHidden && PlayerOptionsManager.Instance.IsTutorialHidden)
                return;
            
            var steps = GameDataManager.Instance.TutorialSteps.Values.OrderBy(x => x.Code).ToArray();
            if (steps.Length == 0)
                return;

            // Keyed by this instance's ID so that HideWindow removes the same blocker.
            GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
            
            gameObject.SetActive(true);
            _currentStepCode = steps.First().Code;
            UpdateView();
        }

        public void Consume(TutorialEventRaisedEventArgs eventArgs)
        {
            var tutorialEventsToShowHaveQueue = _tutorialEventsToShow.Count > 0;
            
            _tutorialEventsToShow.Enqueue(eventArgs.TutorialEvent);

            // Only the first event subscribes and shows; events arriving while one is on screen
            // wait in the queue.
            if (!tutorialEventsToShowHaveQueue)
            {
                _notifyWindow.SubscribeToClose(OnNotifyWindowClose);
                var model = eventArgs.TutorialEvent;
                _notifyWindow.ShowTutorialEvent(model.TutorialEventModel);
            }
        }

        private void OnNotifyWindowClose()
        {
            if (_tutorialEventsToShow.Count > 0)
            {
                _tutorialEventsToShow.Dequeue();
            }
            
            // With a queue of A then B, closing A dequeues it and shows B, and closing B empties
            // the queue and drops the close handler.
            if (_tutorialEventsToShow.TryPeek(out var nextEvent))
            {
                _notifyWindow.ShowTutorialEvent(nextEvent.TutorialEventModel);
            }
            else
            {
                _notifyWindow.UnsubscribeFromClose();
            }
        }

        private void UpdateView()
        {
            var stepCount = GameDataManager.Instance.TutorialSteps.Count;
            
            // Step codes are compared with the step count: with steps coded 1 to 3, codes 1 and 2
            // show Next and Skip, and code 3 shows only Close.
            _nextButton.gameObject.SetActive(_currentStepCode < stepCount);
            _skipButton.gameObject.SetActive(_currentStepCode < stepCount);
            _closeButton.gameObject.SetActive(_currentStepCode == stepCount);

            // Steps are looked up by code, not by position.
            var stepModel = GameDataManager.Instance.TutorialSteps[_currentStepCode];
            _image.sprite = AssetBundleLoader.GetSprite(stepModel.Image);
            _description.text = LocalizationDataManager.Translate(stepModel.DescriptionTranslation);
        }

        private void Next_onClick()
        {
            _currentStepCode++;
            UpdateView();
        }

        private void Close_onClick()
        {
            HideWindow();
        }

        private void OnEscapePressed(object sender, System.EventArgs e)
        {
            HideWindow();
        }

        private void HideWindow()
        {
            PlayerOptionsManager.Instance.IsTutorialHidden = true;
            gameObject.SetActive(false);
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        }

        private void OnDisable()
        {
            // The close handler stays while events are still queued, so closing the remaining
            // events keeps advancing the queue.
            if (_tutorialEventsToShow.Count == 0)
            {
                _notifyWindow.UnsubscribeFromClose();
            }
            
            InputController.Instance.OnEscapePressed -= OnEscapePressed;
        }

        public override void Deactivate()
        {
            base.Deactivate();
            MissionEnvironment.MissionMessenger?.Remove(MissionEvent.TutorialEventRaised, this);
        }
    }
}
