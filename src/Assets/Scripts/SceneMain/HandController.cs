/*
 * Keeps the on-screen hand in step with the mission's hand card list, with _items mapping each
 * mission card id to its HandCardPrefab view. UpdateCards reconciles the two: it discards views
 * for cards that left the hand, or for all non-static cards on a reset, and spawns views for new
 * cards one by one through delayed coroutines. UpdateView lays the views out in a fan and
 * refreshes the deck and discard counters. Callers drive selection, blocking, error display and
 * suitable-card highlighting through the public methods, and MainController tracks which card is
 * selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using Bravator.Core.Common;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using MissionConsumers = Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Components;
using SceneMain.Helpers;
using SceneMain.Prefabs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain
{
    /// <summary>
    /// Контроллер руки
    /// </summary>
    public class HandController
        : MissionMonoBehaviour
            , MissionConsumers.IOnMissionCardRemovedConsumer
            , MissionConsumers.IOnMissionRedrawnConsumer
            , MissionConsumers.IOnMissionCardDiscardedConsumer
    {
        /// <summary>
        /// Holds the views now on screen, keyed by mission card id; cards still waiting on a spawn
        /// coroutine are not in it yet.
        /// </summary>
        private readonly Dictionary<Guid, HandCardPrefab> _items = new Dictionary<Guid, HandCardPrefab>();
        /// <summary>
        /// Holds the tile point whose suitable cards are highlighted, and is null when highlighting
        /// is off.
        /// </summary>
        private Point? _pointToShowSuitableCards;

        [SerializeField]
        private TextMeshProUGUI CardPlayErrorText;

        [SerializeField]
        private Image CardPlayErrorBackground;

        public Transform Container;
        public HandCardPrefab HandCardPrefab;

        public Image DeckImage;

        public Text CardsLeftCount;

        public Image DiscardImage;
        public Text DiscardedCardsCount;

        /// <summary>
        /// Модификатор размера карты
        /// </summary>
        private float _handCardScale
        {
            // This player-chosen multiplier is applied to every card size and shift below.
            get { return PlayerOptionsManager.Instance.AdditionalCardScale; }
        }

        /// <summary>
        /// Размер карты в невыбранном состоянии
        /// </summary>
        private float _finalHandCardStandartScale
        {
            get { return Bravator.Core.GameData.GameDataManager.Instance.UiSettings.HandCardStandardSize * _handCardScale; }
        }

        /// <summary>
        /// Размер карты в выбранном состоянии
        /// </summary>
        private float _finalHandCardSelectScale
        {
            get { return Bravator.Core.GameData.GameDataManager.Instance.UiSettings.HandCardSelectSize * _handCardScale; }
        }

        /// <summary>
        /// Есть ли карта в игре?
        /// </summary>
        public bool HasCardInPlay
        {
            get { return _items.Values.Any(x => x.InPlay); }
        }

        public override void Awake()
        {
            base.Awake();
            MissionEnvironment.MissionMessenger.OnCardAdded += OnCardAdded;
            MissionEnvironment.MissionMessenger.OnCardPlayed += OnMissionCardPlayed;
            MissionEnvironment.MissionMessenger.OnHandCardCountChanged += OnMissionHandCardCountChanged;
            MissionEnvironment.MissionMessenger.OnAdviserChosen += OnAdviserChosen;
        }

        public override void Init()
        {
            base.Init();
            // Builds the initial hand views from the mission's current hand.
            UpdateCards();
        }

        /// <summary>
        /// Получение карты в руке по Guid
        /// </summary>
        public HandCardPrefab GetHandCard(Guid code)
        {
            // An unknown id throws instead of returning null, so callers must pass only ids of
            // cards whose views have already spawned.
            if (_items.ContainsKey(code))
                return _items[code];

            throw new Exception(string.Format("Карта с guid = {0} не найдена", code));
        }

        public void OnCardRemove()
        {
            UpdateCards();
            UpdateView();
        }

        /// <summary>
        /// Обновление графики
        /// </summary>
        public void UpdateView()
        {
            if (!MissionEnvironment.IsActive)
            {
                return;
            }

            CardsLeftCount.text = MissionEnvironment.MissionDataManager.DeckCards.Count.ToString();
            DiscardedCardsCount.text = MissionEnvironment.MissionDataManager.DiscardedCards.Count.ToString();
            // The deck and discard icons are greyed to half brightness when their pile is empty.
            DeckImage.color = MissionEnvironment.MissionDataManager.DeckCards.Count == 0
                ? new Color(0.5f, 0.5f, 0.5f)
                : new Color(1f, 1f, 1f);
            DiscardImage.color = MissionEnvironment.MissionDataManager.DiscardedCards.Count == 0
                ? new Color(0.5f, 0.5f, 0.5f)
                : new Color(1f, 1f, 1f);

            var handCards = MissionEnvironment.MissionDataManager.HandCards.ToArray();
            for (var index = 0; index < handCards.Length; index++)
            {
                var card = handCards[index];
                // The formation result holds the slot's position in x and y and its tilt angle in
                // z, which is applied below as a rotation about the z axis.
                var cardFormationPosition = MathUtils.GetCardFormationPosition(index, handCards.Length, _finalHandCardStandartScale);

                // Cards whose view is still waiting on a spawn coroutine are skipped; AddHandCard
                // calls this method again once they exist.
                if (_items.ContainsKey(card))
                {
                    // Sibling order follows hand order, so each card is drawn above the one before
                    // it.
                    _items[card].transform.SetSiblingIndex(index);
                    _items[card].MoveCard(new Vector3(cardFormationPosition.x, cardFormationPosition.y, 0), Quaternion.Euler(0, 0, cardFormationPosition.z), _finalHandCardStandartScale);
                }
            }
        }

        /// <summary>
        /// Карта из руки выбрана
        /// </summary>
        public void OnHandCardSelected(Guid missionCardId)
        {
            MainController.Instance.AudioController.PlaySelectCard();
            MainController.Instance.OnHandCardSelected(missionCardId);

            var missionCards = MissionEnvironment.MissionDataManager.HandCards.ToList();
            // IndexOf gives -1 if the id isn't in the hand; then no card is raised and every card
            // shifts right.
            var selectedMissionCardIndex = missionCards.IndexOf(missionCardId);
            for (var index = 0; index < missionCards.Count; index++)
            {
                var card = missionCards[index];
                var cardFormationPosition = MathUtils.GetCardFormationPosition(index, missionCards.Count, _finalHandCardStandartScale);

                var cardArrowShiftHorizontal = Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CardSelectedHorizontalShift * _handCardScale;
                var cardArrowShiftVertical = Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CardSelectedVerticalShift * _handCardScale;

                // Cards before the selected one shift left and cards after it shift right, opening
                // a gap. Example: with 5 cards and index 2 selected, cards 0 and 1 move by minus
                // the shift, and cards 3 and 4 by plus the shift.
                var cardShiftX = cardArrowShiftHorizontal;
                var cardFinalScale = _finalHandCardStandartScale;
                if (selectedMissionCardIndex == index)
                {
                    cardFinalScale = _finalHandCardSelectScale;
                }

                if (selectedMissionCardIndex > index)
                {
                    cardShiftX = -cardArrowShiftHorizontal;
                }

                if (_items.ContainsKey(card))
                {
                    if (index == selectedMissionCardIndex)
                    {
                        // The selected card rises to the vertical shift height, unrotated and at
                        // the larger select scale.
                        _items[card].MoveCard(new Vector3(cardFormationPosition.x, cardArrowShiftVertical, 0), Quaternion.Euler(0, 0, 0), cardFinalScale);
                    }
                    else
                    {
                        _items[card].MoveCard(new Vector3(cardFormationPosition.x + cardShiftX, cardFormationPosition.y, 0), Quaternion.Euler(0, 0, cardFormationPosition.z), cardFinalScale);
                    }
                }
            }
        }

        public void OnHandCardDeselected()
        {
            MainController.Instance.OnHandCardDeselected();
            // Deselecting also clears any play error and returns every card to its normal fan
            // slot.
            HideCardPlayError();
            UpdateView();
        }

        public void TryForcedDeselectCurrentCard()
        {
            if (MainController.Instance.CurrentlySelectedHandCardGuid == null)
        {
            return;
        }

            _items[MainController.Instance.CurrentlySelectedHandCardGuid.Value].ForcedDeselect();
        }

        public void BlockAnotherCard(Guid cardGuid)
        {
            // Hides the button image on every card except cardGuid; UnblockAllCardInHand shows
            // them all again.
            foreach (var guid in _items.Keys)
            {
                if (cardGuid == guid)
                {
                    continue;
                }

                _items[guid].ButtonImage.gameObject.SetActive(false);
            }
        }

        public void UnblockAllCardInHand()
        {
            foreach (var guid in _items.Keys)
            {
                _items[guid].ButtonImage.gameObject.SetActive(true);
            }
        }

        public void ShowCardPlayError(string message)
        {
            CardPlayErrorText.text = message;
            CardPlayErrorBackground.gameObject.SetActive(true);
        }

        public void HideCardPlayError()
        {
            CardPlayErrorBackground.gameObject.SetActive(false);
        }

        private void UpdateCards(bool isReset = false, List<Guid> staticCardIds = null)
        {
            // Cancels spawn coroutines left from an earlier call; those cards are not in _items
            // yet, so the loop below schedules them again.
            StopAllCoroutines();

            var removeCards = new List<Guid>();
            foreach (var cardInHand in _items.Keys)
            {
                // Because && binds tighter than ||, a card is removed if it left the mission hand,
                // or if this is a reset and it isn't in staticCardIds. Example: a reset with
                // statics [A] and hand [A,B] removes B's view, and B is spawned again below
                // because it is still in the hand.
                if (isReset && (staticCardIds == null || !staticCardIds.Contains(cardInHand)) || !MissionEnvironment.MissionDataManager.HandCards.Contains(cardInHand))
                {
                    removeCards.Add(cardInHand);
                }
            }

            foreach (var removeCardCode in removeCards)
            {
                _items[removeCardCode].TryDiscard();
                _items.Remove(removeCardCode);
            }

            // The delays add up so new cards appear one after another: with a 0.2 s delay, three
            // new cards spawn at 0.2, 0.4 and 0.6 s.
            var cardSpawnDelay = Bravator.Core.GameData.GameDataManager.Instance.UiSettings.CardEffectSpawnCardDelaySec;
            var totalDelay = 0f;
            foreach (var card in MissionEnvironment.MissionDataManager.HandCards)
            {
                if (!_items.ContainsKey(card))
                {
                    totalDelay += cardSpawnDelay;
                    StartCoroutine(AddHandCardDelay(card, totalDelay));
                }
            }

            foreach (var card in _items.Values)
            {
                card.CardPrefab.UpdateDescription();
            }

            // The new-hand sound plays on every call, including calls that change no views.
            MainController.Instance.AudioController.PlayNewHand();
        }

        private void AddHandCard(Guid missionCardGuid)
        {
            var handCard = Instantiate(HandCardPrefab, Container);
            handCard.Init(missionCardGuid, false);
            // Each new view starts at a fixed local point, and UpdateView then sends it toward its
            // fan slot through MoveCard.
            handCard.transform.localPosition = new Vector3(-650, -100, 0);

            _items.Add(missionCardGuid, handCard);
            // Reapplies the stored highlight so the new card is marked if it suits the current
            // tile.
            UpdateSuitableCards();
            UpdateView();
        }

        private IEnumerator AddHandCardDelay(Guid missionCardGuid, float delay)
        {
            yield return new WaitForSeconds(delay);

            // The mission may have ended during the wait, and then the card is not added.
            if (MissionEnvironment.IsActive)
            {
                AddHandCard(missionCardGuid);
            }

            yield return null;
        }

        public HandCardPrefab CreateCard()
        {
            // Returns a view that is parented under the container but not initialised and not
            // tracked in _items.
            return Instantiate(HandCardPrefab, Container);
        }

        public void OnMissionRedraw(List<Guid> staticCardIds)
        {
            // A reset keeps only the views in staticCardIds; every other hand card is discarded
            // and spawned again.
            UpdateCards(true, staticCardIds);
            HideCardPlayError();
        }

        public void OnMissionCardDiscarded(Guid missionCardId)
        {
            UpdateCards();
        }

        private void OnMissionCardPlayed(object sender, CardPlayedEventArgs eventArgs)
        {
            UpdateCards();
            UpdateView();
        }

        public void ShowSuitableCards(Point tileLocation)
        {
            _pointToShowSuitableCards = tileLocation;
            UpdateSuitableCards();
        }

        private void UpdateSuitableCards()
        {
            if (_pointToShowSuitableCards == null)
            {
                // skip show suitable cards logic
                return;
            }

            var cardsToShow = MissionEnvironment.MissionService.GetSuitableHandCards(_pointToShowSuitableCards.Value);
            if (cardsToShow.Any())
            {
                foreach (var id in cardsToShow)
                {
                    try
                    {
                        // A suitable card whose view hasn't spawned yet throws
                        // KeyNotFoundException here and is skipped. It gets highlighted when
                        // AddHandCard calls this method after adding it.
                        _items[id].ShowSuitable();
                    }
                    catch (KeyNotFoundException)
                    {
                    }
                }
            }
        }

        public void HideSuitableCards()
        {
            _pointToShowSuitableCards = null;
            // The point is cleared first so that cards spawned later are not highlighted.
            foreach (var missionCard in _items)
            {
                missionCard.Value.HideSuitable();
            }
        }

        private void OnMissionHandCardCountChanged(object sender, EventArgs eventArgs)
        {
            UpdateCards();
        }

        private void OnCardAdded(object sender, CardAddedEventArgs addedEventArgs)
        {
            UpdateView();
            // UpdateView runs before the new card has a view, so the layout is updated again when
            // that view spawns.
            UpdateCards();
        }

        private void OnAdviserChosen(object sender, EventArgs e)
        {
            // A reset with no static ids discards and respawns the view of every hand card.
            UpdateCards(isReset:true);
        }
    }
}
