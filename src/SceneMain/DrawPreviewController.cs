/*
 * Shows the next cards of the deck while the pointer is over the deck. OnMissionInit creates
 * PreviewCardCount hidden card prefabs, each offset vertically by its index. Mission and card
 * events only recompute _showCount; the cards are filled from DeckCards when the deck is hovered.
 * Once the pointer leaves both the deck and the preview cards, the container hides after
 * SecondsToHidePreviewCard. Hovering a preview card can pause the game through a UI blocker, which
 * is removed on exit.
 */
using System;
using System.Collections.Generic;
using Enums;
using Bravator.Core;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Messengers;
using SceneMain.Components;
using SceneMain.Prefabs;
using UnityEngine;
using UnityEngine.Events;
using Utils;
using Utils.UtilComponents;

namespace SceneMain
{
    public class DrawPreviewController : MissionMonoBehaviour,
        IOnMissionInitConsumer,
        IOnMissionCardDiscardedConsumer,
        IOnMissionRedrawnConsumer,
        IOnMissionCardModelChangedConsumer,
        IOnMissionCardRemovedConsumer
    {
        /// <summary>
        /// Index i shows DeckCards[i]. The length is fixed at PreviewCardCount in OnMissionInit.
        /// </summary>
        private CardPrefab[] _items;
        /// <summary>
        /// Set to the smaller of PreviewCardCount and DeckCards.Count. For example, 3 slots with 2
        /// deck cards gives 2.
        /// </summary>
        private int _showCount;

        [SerializeField] private AudioTrigger PreviewTrigger;
        [SerializeField] private TMPro.TextMeshProUGUI _previewCardsAmount;

        public CardPrefab CardPrefab;
        public RectTransform Container;

        /// <summary>
        /// True while the pointer is over the deck or over a preview card. While it is true, the
        /// hide countdown is paused.
        /// </summary>
        private bool _hoveringOverElement;
        private float _secondsTillHidePreviewCard;

        private float _additionalCardScale => PlayerOptionsManager.Instance.AdditionalCardScale;

        private void Start()
        {
            Core.MissionEnvironment.MissionMessenger.OnCardAdded += OnCardAdded;
            Core.MissionEnvironment.MissionMessenger.OnCardPlayed += OnMissionCardPlayed;
            
            MainController.Instance.DeckController.OnPointerEnterEvent += DeckOnMouseEnterEvent;
            MainController.Instance.DeckController.OnPointerExitEvent += DeckOnMouseExitEvent;
        }

        /// <summary>
        /// Counts down only while the container is visible and not hovered. The check comes before
        /// the decrement, so the container hides on the frame after the timer goes below zero.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            if (Container.gameObject.activeSelf && !_hoveringOverElement)
            {
                if (_secondsTillHidePreviewCard < 0)
                {
                    Container.gameObject.SetActive(false);
                    return;
                }
                
                _secondsTillHidePreviewCard -= Time.deltaTime;
            }
        }

        public void OnMissionInit()
        {
            var count = Core.MissionEnvironment.WorldService.World.PreviewCardCount;

            _items = new CardPrefab[count];

            // Built from the last index down, so index 0 is instantiated last and becomes the last
            // child of Container.
            for (var i = count - 1; i >= 0; i--)
            {
                var card = Instantiate(CardPrefab, Container);
                _items[i] = card;
                
                card.SetCustomScaleData(GameDataManager.Instance.UiSettings.CustomStartScalePreviewCard * _additionalCardScale,
                    GameDataManager.Instance.UiSettings.CustomSelectScalePreviewCard * _additionalCardScale);
                var rect = card.CardTransform;
                // The offset is OffsetYPosPreviewCard times scale times i. For example, index 0
                // keeps its position and index 2 moves by twice the scaled offset.
                rect.localPosition = rect.localPosition +  new Vector3(0, GameDataManager.Instance.UiSettings.OffsetYPosPreviewCard * _additionalCardScale * i, 0);
                card.SiblingSorting = true;
                card.gameObject.SetActive(false);

                card.OnMouseEnterEvent += CardOnMouseEnterEvent;
                card.OnMouseExitEvent += CardOnMouseExitEvent;
            }

            UpdatePreviewCardCount();
        }

        public void OnMissionCardDiscarded(Guid missionCardId)
        {
            UpdatePreviewCardCount();
        }

        public void OnMissionCardModelChanged()
        {
            UpdatePreviewCardCount();
        }

        public void OnMissionRedraw(List<Guid> staticCardIds)
        {
            UpdatePreviewCardCount();
        }

        public void OnCardRemove()
        {
            UpdatePreviewCardCount();
        }

        /// <summary>
        /// Hides every item, then fills the first _showCount items with the cards at the front of
        /// DeckCards. It does not recompute _showCount, so it depends on UpdatePreviewCardCount
        /// having run after the deck last changed.
        /// </summary>
        public void UpdateCardPrefabs()
        {
            if (!Core.MissionEnvironment.IsActive)
            {
                return;
            }
            
            if (_items != null)
            {
                foreach (var item in _items)
                {
                    if(item.gameObject.activeSelf)
                        item.gameObject.SetActive(false);
                }
            
                for (var i = _showCount - 1; i >= 0; i--)
                {
                    var cardId = Core.MissionEnvironment.MissionDataManager.DeckCards[i];
                    var item = _items[i];
                    
                    item.SetCustomScaleData(GameDataManager.Instance.UiSettings.CustomStartScalePreviewCard * _additionalCardScale, GameDataManager.Instance.UiSettings.CustomSelectScalePreviewCard * _additionalCardScale);
                    item.Init(Core.MissionEnvironment.MissionDataManager.MissionCards[cardId]);
                    item.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Refreshes the cards before showing the container, so the preview reflects the current
        /// deck.
        /// </summary>
        private void DeckOnMouseEnterEvent(object sender, EventArgs e)
        {
            _hoveringOverElement = true;
            UpdateCardPrefabs();
            Container.gameObject.SetActive(true);
        }

        /// <summary>
        /// Starts the hide countdown from its full length on every exit.
        /// </summary>
        private void DeckOnMouseExitEvent(object sender, EventArgs e)
        {
            _hoveringOverElement = false;
            ResetHideTimer();
        }

        /// <summary>
        /// The pause blocker is added only when PauseOnHoverCard is set. It is keyed by the
        /// instance id so that the exit handler removes the same blocker.
        /// </summary>
        private void CardOnMouseEnterEvent(object sender, EventArgs e)
        {
            _hoveringOverElement = true;
            
            if (PlayerOptionsManager.Instance.PauseOnHoverCard)
            {
                GlobalBlockerObserver.Instance?.AddBlocker(GetInstanceID(), GameTimeState.UiPause, true, true);
            }

            PreviewTrigger.PlayClip(PreviewTrigger.HoverEvent);
        }

        /// <summary>
        /// The blocker is removed even if none was added on enter.
        /// </summary>
        private void CardOnMouseExitEvent(object sender, EventArgs e)
        {
            _hoveringOverElement = false;
            ResetHideTimer();
            GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        }

        private void ResetHideTimer()
        {
            _secondsTillHidePreviewCard = GameDataManager.Instance.UiSettings.SecondsToHidePreviewCard;
        }
        
        private void OnMissionCardPlayed(object sender, CardPlayedEventArgs eventArgs)
        {
            UpdatePreviewCardCount();
        }

        private void OnCardAdded(object sender, CardAddedEventArgs cardAddedEventArgs)
        {
            UpdatePreviewCardCount();
        }

        /// <summary>
        /// Does nothing before OnMissionInit, because _items is still null. The label shows the
        /// configured PreviewCardCount, not _showCount.
        /// </summary>
        private void UpdatePreviewCardCount()
        {
            if (_items != null)
            {
                var count = Core.MissionEnvironment.WorldService.World.PreviewCardCount;
                _showCount = Core.MissionEnvironment.MissionDataManager.DeckCards.Count > count
                    ? count
                    : Core.MissionEnvironment.MissionDataManager.DeckCards.Count;
                
                _previewCardsAmount.text = count.ToString();
            }
        }
    }
}
