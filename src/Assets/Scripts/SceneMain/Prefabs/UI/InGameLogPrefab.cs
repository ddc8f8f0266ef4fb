/*
 * Shows one in-game log entry that fades in, stays and fades out through a coroutine, with an
 * optional card preview on hover. Init reads the fade and show times from UI settings, colors the
 * message by importance and builds the hidden preview. Selection from outside pauses the show and
 * fade-out phases through the shared pause flag, shows the entry at full opacity and clears its
 * background. Deselection resumes from the last faded alpha or, when forced, hides the entry and
 * stops the coroutine.
 */
using System;
using Global;
using SceneMain.InGameLogEntries;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;
using UnityEngine.UI;
using Bravator.Core.GameData.Enums;
using TMPro;

namespace SceneMain.Prefabs.Ui
{
    public class InGameLogPrefab : EntityPrefab, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image _background;
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _message;

        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private CardPrefab _cardPrefab;

        private float _secondsToFadeIn;
        private float _secondsToShow;
        private float _secondsToFadeOut;

        /// <summary>
        /// Captured in Init so ShowBackground can restore it after HideBackground clears it.
        /// </summary>
        private Color _initialBackgroundColor;

        /// <summary>
        /// StartTransition reads this flag only in the show and fade-out phases; the fade-in runs
        /// regardless of it.
        /// </summary>
        private bool _pauseTransition;
        /// <summary>
        /// The last alpha written by SmoothFade, so deselection can return to where the fade stood.
        /// It stays 0 until the first fade step.
        /// </summary>
        private float _transitionAlpha;

        private Coroutine _transitionCoroutine;

        /// <summary>
        /// Null when the entry has no hover card, which the pointer handlers check.
        /// </summary>
        private CardPrefab _cardPreviewPrefab;

        public void Init(ILogEntry logEntry, bool pauseTransition, Transform cardPreviewContainer)
        {
            _secondsToFadeIn = GlobalScope.GameDataManager.UiSettings.InGameLogSecondsToFadeIn;
            _secondsToShow = GlobalScope.GameDataManager.UiSettings.InGameLogSecondsToShow;
            _secondsToFadeOut = GlobalScope.GameDataManager.UiSettings.InGameLogSecondsToFadeOut;

            // Must be read before anything calls HideBackground, or the cleared color would be
            // saved as the original.
            _initialBackgroundColor = _background.color;

            _pauseTransition = pauseTransition;

            UpdateIcon(logEntry.IconName);
            UpdateMessage(logEntry.Message, logEntry.Importance);

            if (logEntry.HoverCardData != null)
            {
                _cardPreviewPrefab = CreateCardPreview(logEntry.HoverCardData, cardPreviewContainer);
            }

            // The entry starts invisible so the fade-in begins from 0.
            SetTransparency(0f);
            _transitionCoroutine = StartCoroutine(StartTransition());
        }

        public void ActivateSelection()
        {
            _pauseTransition = true;
            if (_canvasGroup.alpha < 1f)
            {
                SetTransparency(1f);
            }

            HideBackground();
        }

        public void DeactivateSelection(bool forceFade = false)
        {
            _pauseTransition = false;

            // Without forcing, the entry returns to the alpha the coroutine last set, which is 1
            // during the show phase. Forcing sets 0 and stops the coroutine, so no later step
            // raises the alpha again.
            var transparency = _transitionAlpha;
            if (forceFade)
            {
                transparency = 0f;
                StopCoroutine(_transitionCoroutine);
            }

            SetTransparency(transparency);

            ShowBackground();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_cardPreviewPrefab != null)
            {
                ShowCardPreview();
            }

            // The controller is told of every hover, with or without a preview.
            InGameLogController.Instance.LogPrefabHoverIn();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_cardPreviewPrefab != null)
            {
                HideCardPreview();
            }

            InGameLogController.Instance.LogPrefabHoverOut();
        }

        private void ShowCardPreview()
        {
            _cardPreviewPrefab.gameObject.SetActive(true);
            _cardPreviewPrefab.ShowToolTips();
        }

        private void HideCardPreview()
        {
            _cardPreviewPrefab.gameObject.SetActive(false);
            _cardPreviewPrefab.HideToolTips();
        }


        private void UpdateIcon(string iconName)
        {
            if (!string.IsNullOrEmpty(iconName))
            {
                _icon.sprite = AssetBundleLoader.GetSprite(iconName);
            }
            else
            {
                _icon.gameObject.SetActive(false);
            }
        }

        private void UpdateMessage(string message, LogMessageImportance importance)
        {
            _message.text = message;
            _message.color = GetMessageColor(importance);
        }

        private CardPrefab CreateCardPreview(ICardData cardData, Transform cardPreviewContainer)
        {
            var cardPrefab = Instantiate(_cardPrefab, cardPreviewContainer);
            // Both axes use the same scale: the UI setting for log previews times the player's
            // extra card scale.
            cardPrefab.SetCustomScaleData(
                Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CustomScaleLogCardPreview * 
                PlayerOptionsManager.Instance.AdditionalCardScale,
                Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CustomScaleLogCardPreview *
                PlayerOptionsManager.Instance.AdditionalCardScale);
            
            cardPrefab.Init(cardData);
            // The preview is created hidden and is only shown while the pointer is over the entry.
            cardPrefab.gameObject.SetActive(false);
            
            return cardPrefab;
        }
        

        private System.Collections.IEnumerator StartTransition()
        {
            var elapsedTime = 0f;
            while (elapsedTime < _secondsToFadeIn)
            {
                // Time is added before fading, so the last step's fraction reaches at least 1 and
                // SmoothStep, which clamps, lands exactly on 1. With 0.5 s to fade in and a 0.1 s
                // frame, the first step gives an alpha of about 0.104.
                elapsedTime += Time.deltaTime;
                SmoothFade(0, 1, elapsedTime, _secondsToFadeIn);
                yield return null;
            }

            elapsedTime = 0f;
            while (elapsedTime < _secondsToShow)
            {
                // While paused, the coroutine yields without adding time, so paused time does not
                // count toward the show duration.
                while (_pauseTransition)
                {
                    yield return null;
                }

                elapsedTime += Time.deltaTime;
                yield return null;
            }

            elapsedTime = 0f;
            while (elapsedTime < _secondsToFadeOut)
            {
                while (_pauseTransition)
                {
                    yield return null;
                }

                elapsedTime += Time.deltaTime;

                // The last step ends at alpha 0, after which the coroutine finishes.
                SmoothFade(1, 0, elapsedTime, _secondsToFadeOut);
                yield return null;
            }
        }

        private void SmoothFade(int from, int to, float elapsedTime, float secondsToFinish)
        {
            var passedPart = elapsedTime / secondsToFinish;
            var value = Mathf.SmoothStep(from, to, passedPart);
            SetTransparency(value);
            _transitionAlpha = value;
        }

        private void SetTransparency(float value)
        {
            _canvasGroup.alpha = value;
        }

        private void ShowBackground()
        {
            _background.color = _initialBackgroundColor;
        }

        private void HideBackground()
        {
            _background.color = UiConstants.Colours.WhiteAlpha0;
        }

        private Color GetMessageColor(LogMessageImportance importance)
        {
            switch (importance)
            {
                case LogMessageImportance.LowImportance:
                    return GlobalScope.GameDataManager.UiSettings.InGameLogDefaultImportanceColor;
                case LogMessageImportance.MediumImportance:
                    return GlobalScope.GameDataManager.UiSettings.InGameLogMediumImportanceColor;
                case LogMessageImportance.HighImportance:
                    return GlobalScope.GameDataManager.UiSettings.InGameLogHighImportanceColor;
                default:
                    // Any importance value outside the three handled ones throws.
                    throw new ArgumentOutOfRangeException(nameof(importance), importance, null);
            }
        }
    }
}
