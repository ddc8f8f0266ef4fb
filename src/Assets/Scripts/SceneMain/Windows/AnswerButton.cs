/*
 * Shows one answer as a button labelled with its translated description. While the pointer is over
 * it, the button shows a card preview for the answer's reward card. Init stores the answer and a
 * preview object held elsewhere, then activates the button. Hide calls Dispose, which hides the
 * preview and drops both references, then deactivates. Pointer exit only hides the preview.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;
using SceneMain.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SceneMain.Windows
{
    public class AnswerButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IDisposable
    {
        [SerializeField] private Button _button;
        [SerializeField] private TextMeshProUGUI _text;

        private IAnswer _answer;
        private CardPrefab _cardPreview;

        public Button Button => _button;

        public void Init(IAnswer answer, CardPrefab cardPreview)
        {
            _answer = answer;
            _cardPreview = cardPreview;
            _text.text = LocalizationDataManager.Translate(answer.DescriptionKey);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            Dispose();
            gameObject.SetActive(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Answers without a reward card code show no preview. After Dispose the answer is
            // null, so hovering does nothing until Init runs again.
            if (_answer == null || string.IsNullOrEmpty(_answer.Reward?.SelectedCardCode))
            {
                return;
            }

            _cardPreview.Init(GameDataManager.Instance.Cards.GetItem(_answer.Reward.SelectedCardCode));
            _cardPreview.gameObject.SetActive(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HideCardPreview();
        }

        public void Dispose()
        {
            HideCardPreview();
            _answer = null;
            _cardPreview = null;
        }

        private void HideCardPreview()
        {
            // The null check covers calls after Dispose. The active check skips hiding tooltips on
            // a preview that is already hidden.
            if (_cardPreview != null && _cardPreview.gameObject.activeSelf)
            {
                _cardPreview.HideToolTips();
                _cardPreview.gameObject.SetActive(false);
            }
        }
    }
}
