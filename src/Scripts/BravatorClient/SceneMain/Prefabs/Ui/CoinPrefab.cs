/*
 * Drives a coin UI icon through six display states. Each SetState method stores the new state and
 * calls OnStateChange, but only when the state actually differs from the current one.
 * OnStateChange toggles the placeholder image, the coin image and the progress bar, and picks the
 * bar's colour. In any of the three production states, Update copies the gold service's production
 * fill amount into the bar every frame. In other states the bar keeps the fill of 1 set at the
 * last state change.
 */
using System;
using Utils;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain.Prefabs.Ui
{
    [Obsolete]
    public class CoinPrefab : MonoBehaviour
    {
        /// <summary>
        /// Starts as Active, the enum's first value, so calling SetStateActive before any other
        /// setter does not run OnStateChange. The images then keep whatever visibility they were
        /// given in the scene.
        /// </summary>
        private State _currentState;

        public Image PlaceholderImage;
        public Image CoinImage;
        public Image ProgressBar;

        private bool IsInProduction => _currentState == State.InProduction ||
                                       _currentState == State.InProductionOverflow ||
                                       _currentState == State.OverloadInProduction;

        /// <summary>
        /// Placeholder and both overload states show the placeholder image in place of the coin
        /// image.
        /// </summary>
        private bool HideCoin => _currentState == State.Placeholder ||
                                 _currentState == State.Overload ||
                                 _currentState == State.OverloadInProduction;

        public void Init()
        {
        }

        public void Update()
        {
            if (IsInProduction)
            {
                ProgressBar.fillAmount = Core.MissionEnvironment.GoldService.GoldInProductionFillAmount;
            }
        }

        public void SetStateActive()
        {
            if (_currentState != State.Active)
            {
                _currentState = State.Active;
                OnStateChange();
            }
        }

        public void SetStateInProduction()
        {
            if (_currentState != State.InProduction)
            {
                _currentState = State.InProduction;
                OnStateChange();
            }
        }

        public void SetStateInProductionOverflow()
        {
            if (_currentState != State.InProductionOverflow)
            {
                _currentState = State.InProductionOverflow;
                OnStateChange();
            }
        }

        /// <summary>
        /// Only deactivates the game object; the object itself is not destroyed.
        /// </summary>
        internal void Destroy()
        {
            gameObject.SetActive(false);
        }

        public void SetStatePlaceholder()
        {
            if (_currentState != State.Placeholder)
            {
                _currentState = State.Placeholder;
                OnStateChange();
            }
        }

        public void SetStateOverload()
        {
            if (_currentState != State.Overload)
            {
                _currentState = State.Overload;
                OnStateChange();
            }
        }

        public void SetStateOverloadInProduction()
        {
            if (_currentState != State.OverloadInProduction)
            {
                _currentState = State.OverloadInProduction;
                OnStateChange();
            }
        }

        private void OnStateChange()
        {
            PlaceholderImage.gameObject.SetActive(HideCoin);
            CoinImage.gameObject.SetActive(!HideCoin);
            // Overload shows the bar without being a production state, so the bar stays full at 1
            // because Update never refreshes it.
            ProgressBar.gameObject.SetActive(IsInProduction || _currentState == State.Overload);
            ProgressBar.fillAmount = 1;
            // Active and Placeholder have no case, so the bar keeps its previous colour; it is
            // hidden in both of those states.
            switch (_currentState)
            {
                case State.InProduction:
                case State.Overload:
                case State.OverloadInProduction:
                    ProgressBar.color = UiConstants.Colours.BlackOverlay;
                    break;
                case State.InProductionOverflow:
                    ProgressBar.color = UiConstants.Colours.RedOverlay;
                    break;
            }
        }

        public enum State
        {
            Active,
            InProduction,
            InProductionOverflow,
            Placeholder,
            Overload,
            OverloadInProduction,
        }
    }
}
