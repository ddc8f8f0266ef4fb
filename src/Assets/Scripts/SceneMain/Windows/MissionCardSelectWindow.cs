/*
 * Shows a grid of mission cards and lets the player toggle up to a maximum number of them. Once at
 * least the minimum is chosen, the chosen ids can be handed to a callback. ShowWindow stores the
 * limits and the callback, blocks other input, hooks the escape and confirm keys, and activates
 * one pooled card per id; HideWindow undoes each of these steps. A click identifies its card
 * through the last card hovered, and every click refreshes the hint and the confirm button.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Components;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain.Containers;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using Utils.UtilComponents;

namespace SceneMain.Windows
{
    public class MissionCardSelectWindow : MonoBehaviour
    {
        /// <summary>
        /// Pool that activates and deactivates card prefabs between openings.
        /// </summary>
        private readonly ObjectContainer<SelectCardPrefab> _cardsContainer = new();
        /// <summary>
        /// Active prefabs keyed by mission card id. It is used to select or deselect a card on
        /// click and to release every card on hide.
        /// </summary>
        private readonly Dictionary<Guid, SelectCardPrefab> _missionCardPrefabs = new();
        private readonly HashSet<Guid> _selectedCardIds = new();

        [SerializeField] private GridOverrideSortingComponent _gridComponent;
        [SerializeField] private SelectCardPrefab _cardPrefab;
        [SerializeField] private GridLayoutGroup _grid;
        [SerializeField] private TextMeshProUGUI _hintText;
        [SerializeField] private Button _confirmButton;
        [SerializeField] private Button _cancelButton;

        /// <summary>
        /// Mission id of the card under the mouse, set on mouse enter and cleared on mouse exit.
        /// </summary>
        private Guid? _activeCardMissionId;
        private Action<HashSet<Guid>> _confirmAction;
        private int _maxNumberOfPreselectedCards;
        private int _minNumberOfPreselectedCards;

        private void Awake()
        {
            _confirmButton.onClick.AddListener(ConfirmSelection);
            _cancelButton.onClick.AddListener(CancelSelection);
        }

        /// <summary>
        /// Shows the cards the player can preselect
        /// </summary>
        /// <param name="cardsToShow"> Cards to show </param>
        /// <param name="maxNumberOfPreselectedCards"> Card number the player is able to select </param>
        /// <param name="minNumberOfPreselectedCards"> Card number the player has to select at least </param>
        /// <param name="confirmAction"> Action to complete after confirmation </param>
        public void ShowWindow(HashSet<Guid> cardsToShow, int maxNumberOfPreselectedCards,
            int minNumberOfPreselectedCards, Action<HashSet<Guid>> confirmAction)
        {
            _confirmAction = confirmAction;
            _maxNumberOfPreselectedCards = maxNumberOfPreselectedCards;
            _minNumberOfPreselectedCards = minNumberOfPreselectedCards;

            GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());

            InputController.Instance.OnEscapePressed += OnEscapePressed;
            InputController.Instance.OnTileConfirmPressed += OnTileConfirmPressed;

            _gridComponent.Init(_grid.transform, false);

            ActivateCardPrefabs(cardsToShow);
            UpdateHintText();
            UpdateConfirmButton();

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Cancelling also clears the global selection, which confirming does not do.
        /// </summary>
        private void CancelSelection()
        {
            HideWindow();
            GlobalSelectObserver.ClearSelection();
        }

        private void ConfirmSelection()
        {
            // The keyboard confirm reaches this method too, so the minimum is enforced here even
            // while the button is hidden.
            if (_selectedCardIds.Count < _minNumberOfPreselectedCards)
            {
                return;
            }

            // The callback receives this window's own set, which HideWindow empties right after.
            // Anything the callback keeps must be copied during the call.
            _confirmAction?.Invoke(_selectedCardIds);
            HideWindow();
        }

        private void OnTileConfirmPressed(object sender, EventArgs e)
        {
            ConfirmSelection();
        }

        private void OnEscapePressed(object sender, EventArgs e)
        {
            CancelSelection();
        }

        /// <summary>
        /// Deselects every prefab and returns it to the pool, drops the callback, and unsubscribes
        /// the key handlers that ShowWindow added.
        /// </summary>
        private void HideWindow()
        {
            foreach (var missionCardPrefab in _missionCardPrefabs.Values)
            {
                missionCardPrefab.Deselect();
                _cardsContainer.DeactivateItem(missionCardPrefab);
            }

            _confirmAction = null;
            _cardsContainer.Clear();
            _missionCardPrefabs.Clear();
            _selectedCardIds.Clear();

            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
            InputController.Instance.OnEscapePressed -= OnEscapePressed;
            InputController.Instance.OnTileConfirmPressed -= OnTileConfirmPressed;

            gameObject.SetActive(false);
        }

        private void ActivateCardPrefabs(HashSet<Guid> cardIds)
        {
            foreach (var cardId in cardIds)
            {
                // InstantiateAndInitCardPrefab is passed as the factory, so click and hover
                // handlers are attached only when a prefab is first created.
                var prefab = _cardsContainer.ActivateItem(InstantiateAndInitCardPrefab, _grid.transform);
                var card = Core.MissionEnvironment.MissionDataManager.MissionCards[cardId];
                prefab.Init(card, RewardCardSelectMode.Selectable, null,
                    SelectableCard.RecommendationState.Neutral, false, _gridComponent);
                // Dictionary.Add throws on a duplicate key, but the ids come from a HashSet, so
                // each id is unique.
                _missionCardPrefabs.Add(cardId, prefab);
            }
        }

        private SelectCardPrefab InstantiateAndInitCardPrefab()
        {
            var cardPrefab = Instantiate(_cardPrefab);
            cardPrefab.Card.Button.onClick.AddListener(OnCardPrefabClick);
            cardPrefab.Card.OnMouseEnterEvent += OnMouseEnterCardPrefab;
            cardPrefab.Card.OnMouseExitEvent += OnMouseExitCardPrefab;
            return cardPrefab;
        }

        private void OnMouseEnterCardPrefab(object sender, EventArgs e)
        {
            var cardPrefab = (CardPrefab) sender;
            _activeCardMissionId = cardPrefab.MissionId;
        }

        private void OnMouseExitCardPrefab(object sender, EventArgs e)
        {
            _activeCardMissionId = null;
        }

        /// <summary>
        /// Relies on a hover having set the active id. Clicking a selected card deselects it. An
        /// unselected card is selected only while the count is below the maximum: with a maximum of
        /// 2 and two cards chosen, a third click does nothing until one card is removed.
        /// </summary>
        private void OnCardPrefabClick()
        {
            var selectedCardId = _activeCardMissionId.Value;

            if (_selectedCardIds.Contains(selectedCardId))
            {
                _missionCardPrefabs[selectedCardId].Deselect();
                _selectedCardIds.Remove(selectedCardId);
            }
            else if (_selectedCardIds.Count < _maxNumberOfPreselectedCards)
            {
                _missionCardPrefabs[selectedCardId].Select();
                _selectedCardIds.Add(selectedCardId);
            }

            UpdateHintText();
            UpdateConfirmButton();
        }

        private void UpdateHintText()
        {
            var hintText = LocalizationDataManager.Translate(nameof(Translation.MissionCardSelectWindowHint));
            // Placeholder 0 receives the maximum and placeholder 1 the current count.
            _hintText.text = string.Format(hintText, _maxNumberOfPreselectedCards, _selectedCardIds.Count);
        }

        private void UpdateConfirmButton()
        {
            // Visible once the count reaches the minimum, so a minimum of 0 shows the button from
            // the start.
            _confirmButton.gameObject.SetActive(_selectedCardIds.Count >= _minNumberOfPreselectedCards);
        }
    }
}
