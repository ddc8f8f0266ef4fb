/*
 * Runs a repeating phase timer and allows one hand redraw per phase, through the button or the E
 * key. Mission init loads the phase length. Each UI tick subtracts game-scaled time, wraps the
 * timer and clears the spent flag at phase end, sets the Animator speed to span one phase, and
 * enables the button and dependent objects from CanResetHand.
 */
using System;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Components
{
    [Obsolete]
    public class PhaseClockComponent : MissionMonoBehaviour, IOnMissionInitConsumer
    {
        private bool _isPhaseResetSpent;
        private float _phaseTimeLeftSec;
        public Image Image;
        public Button Button;
        public GameObject[] DependentObjects;
        public Animator AnimationController;

        public void OnMissionInit()
        {
            _phaseTimeLeftSec = GameDataManager.Instance.Settings.PhaseLengthSec;
        }

        protected override void OnUpdate()
        {
            if(Input.GetKeyDown(KeyCode.E))
            {
                OnClick_ResetHand();
                return;
            }

            if(_phaseTimeLeftSec > 0)
            {
                // Uses Time.deltaTime scaled by game speed, so a paused game with speed 0 freezes
                // the timer.
                _phaseTimeLeftSec -= Time.deltaTime * MainController.Instance.GameSpeed;
            }

            if(_phaseTimeLeftSec <= 0)
            {
                // Adding rather than resetting keeps the overshoot; for example, with a 30 s phase
                // and -0.2 left, the next phase has 29.8 s.
                _phaseTimeLeftSec += GameDataManager.Instance.Settings.PhaseLengthSec;
                _isPhaseResetSpent = false;
            }

            // Speed is GameSpeed divided by phase length, so at GameSpeed 1 and a 30 s phase, a
            // one-second clip spans the whole phase.
            AnimationController.speed = MainController.Instance.GameSpeed / GameDataManager.Instance.Settings.PhaseLengthSec;
            Button.interactable = CanResetHand();
            
            foreach(var dependentObject in DependentObjects)
            {
                dependentObject.SetActive(CanResetHand());
            }
        }

        public void OnClick_ResetHand()
        {
            if(CanResetHand())
            {
                // The flag is set before the redraw is processed, which limits each phase to a
                // single redraw.
                _isPhaseResetSpent = true;
                Core.MissionEnvironment.TransactionService.Process(new RedrawTransaction(), null);
            }
        }

        private bool CanResetHand()
        {
            // Both the once-per-phase flag and the redraw service must allow a reset.
            return !_isPhaseResetSpent && Core.MissionEnvironment.RedrawService.CanResetHand();
        }
    }
}
