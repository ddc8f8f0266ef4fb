/*
 * Wraps a CardPrefab for card-choice windows and keeps a persistent selected state apart from the
 * temporary hover highlight. Each Init overload feeds a different kind of card source into the
 * card and then runs InitInner, which applies the window card sizes and a green selected frame.
 * Hovering shows the frame, and also the tooltips unless an upgrade draft is shown. Leaving hides
 * the frame only if the card was not selected through Select.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Utils.UtilComponents;

namespace SceneMain.Prefabs
{
    public class SelectCardPrefab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private bool _showUpgradeDraft;
        private bool _isSelected;

        [SerializeField] private CardPrefab _card;
        [SerializeField] private Transform _cardScaleContainer;

        public CardPrefab Card => _card;
        /// <summary>
        /// Only the IPlayableCard overload sets this; the other overloads leave any earlier value
        /// in place.
        /// </summary>
        private GridOverrideSortingComponent _gridComponent;

        public void Init(IPlayableCard card, RewardCardSelectMode selectMode, UnityAction actionOnClick = null,
            SelectableCard.RecommendationState recommendation = SelectableCard.RecommendationState.None, bool showUpgradeDraft = false,
            GridOverrideSortingComponent grindComponent = null)
        {
            _gridComponent = grindComponent;
            Card.Init(card, true, actionOnClick, recommendation, showUpgradeDraft);
            InitInner(showUpgradeDraft);
        }

        public void Init(ICard card, RewardCardSelectMode selectMode, UnityAction actionOnClick = null,
            SelectableCard.RecommendationState recommendation = SelectableCard.RecommendationState.None, bool showUpgradeDraft = false)
        {
            Card.Init(card, actionOnClick, recommendation, showUpgradeDraft, true);
            InitInner(showUpgradeDraft);
        }
        
        public void Init(CardModel cardModel, UnityAction actionOnClick = null, SelectableCard.RecommendationState recommendation = SelectableCard.RecommendationState.None,
            bool showUpgradeDraft = false)
        {
            Card.Init(cardModel, actionOnClick, recommendation, showUpgradeDraft, true, false, true);
            InitInner(showUpgradeDraft);
        }

        private void InitInner(bool showUpgradeDraft)
        {
            _showUpgradeDraft = showUpgradeDraft;

            // The card's scale is copied to the container before the custom scale data is applied,
            // so the container matches the card's scale at that moment; Select copies it again.
            UpdateView();
            
            var settings = GlobalScope.GameDataManager.UiSettings;
            Card.SetCustomScaleData(settings.WindowStandartCardSize, settings.WindowSelectCardSize);
            Card.SetSelectedFormColor(UnityEngine.Color.green);
        }


        public void Select()
        {
            _isSelected = true;
            UpdateView();
            Card.ShowSelectedForm();
        }

        public void Deselect()
        {
            _isSelected = false;
            Card.HideSelectForm();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            Card.OnPointerEnter(eventData);

            // The frame is shown on hover even for unselected cards; OnPointerExit decides whether
            // it stays.
            Card.ShowSelectedForm();
            
            if (!_showUpgradeDraft)
            {
                Card.ShowToolTips();
            }

            if (_gridComponent != null)
            {
                // Sorting is switched on for the hovered card here and switched off again in
                // OnPointerExit.
                _gridComponent.SortingOn(this, System.EventArgs.Empty);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // A selected card keeps its frame after the pointer leaves; only Deselect hides it
            // then.
            if (!_isSelected)
            {
                Card.HideSelectForm();
            }
            Card.OnPointerExit(eventData);
            Card.HideToolTips();

            if (_gridComponent != null)
            {
                _gridComponent.SortingOff(this, System.EventArgs.Empty);
            }
        }
        
        private void UpdateView()
        {
            // Keeps the scale container in step with the card's own local scale.
            _cardScaleContainer.transform.localScale = this.Card.transform.localScale;
        }

    }
}
