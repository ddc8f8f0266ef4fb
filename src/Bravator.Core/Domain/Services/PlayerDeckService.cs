/*
 * Moves mission card identifiers between the draw deck, the hand, the discard pile and building
 * stashes held by the mission data manager, creating cards from game data when needed. Drawing
 * takes from the front of the deck and reshuffles the discard pile into it when the deck is empty.
 * Most operations that take cards from the hand refill it to the world's hand size afterwards.
 * Each hand card's playability is recomputed when gold changes or cards are drawn, and stashed
 * cards return to the discard pile at the start of each day. A shared random source drives
 * shuffles, random inserts and steals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Camps.Data;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain.Services
{
    public class PlayerDeckService : IPlayerDeckService
    {
        /// <summary>
        /// Localization keys set by CanPlay and translated into each card's play error text.
        /// </summary>
        public const string NotInHandError = "CardPlayError_NotInHand";
        public const string UnplayableError = "CardPlayError_Unplayable";
        public const string NotEnoughGoldError = "CardPlayError_NotEnoughGold";
        public const string NoPlaceError = "CardPlayError_NoPlace";

        private readonly IMissionDataManager _missionDataManager;
        private readonly IGameDataManager _gameDataManager;
        private readonly MissionMessenger _messenger;
        private readonly GoldService _goldService;
        private readonly World _world;
        private readonly Random _random;

        public PlayerDeckService(IMissionDataManager missionDataManager, IGameDataManager gameDataManager, MissionMessenger messenger,
            GoldService goldService, World world, Random random)
        {
            _missionDataManager = missionDataManager;
            _gameDataManager = gameDataManager;
            _messenger = messenger;
            _goldService = goldService;
            _world = world;
            _random = random;
            // Playability depends on gold, so every gold change re-evaluates the hand.
            _goldService.OnGoldChanged += UpdateCanPlay;
            // Cards kept by buildings come back at the start of each day.
            _messenger.OnDayStarted += (_, _) => ReturnStashedCards();
        }

        public int CurrentHandCardCount => _missionDataManager.HandCards.Count;

        public MissionCard CreateCard(Guid id, ICardData cardData, CampaignBorealUnitData campaignBorealUnitData = null)
        {
            var card = new MissionCard(id, cardData, _gameDataManager, campaignBorealUnitData);
            // Registers the card under its id, replacing any card already stored with that id.
            _missionDataManager.MissionCards[card.Id] = card;
            return card;
        }

        public void InitDeck(IEnumerable<MissionCard> cards)
        {
            var deck = cards.Select(x => x.Id).ToList();
            // The new cards are shuffled among themselves and then appended after any cards
            // already in the deck.
            Shuffle(deck);
            _missionDataManager.DeckCards.AddRange(deck);
        }

        public MissionCard AddCardToDrawDeck(string cardCode, bool destroyUnit, Point? point)
        {
            var card = CreateCard(Guid.NewGuid(), _gameDataManager.Cards.GetItem(cardCode));
            var deck = _missionDataManager.DeckCards;
            // Next(count + 1) allows every slot including the end, e.g. a 3-card deck picks an
            // index from 0 to 3.
            deck.Insert(_random.Next(deck.Count + 1), card.Id);
            // The third argument is true here and false for hand additions and draws.
            _messenger.CardAdded(card.Id, point, true);
            return card;
        }

        public MissionCard AddCardToHand(string cardCode, Point? point)
        {
            var card = CreateCard(Guid.NewGuid(), _gameDataManager.Cards.GetItem(cardCode));
            _missionDataManager.HandCards.Add(card.Id);
            _messenger.CardAdded(card.Id, point, false);
            // The new card goes straight to the hand, so playability is re-evaluated at once.
            UpdateCanPlay();
            _messenger.HandCardCountChanged();
            return card;
        }

        public int DrawCards(int count)
        {
            var drawn = 0;
            for (var i = 0; i < count; i++)
            {
                // An empty deck triggers a reshuffle of the discard pile; if that is empty too,
                // drawing stops early and fewer cards are returned.
                if (_missionDataManager.DeckCards.Count == 0 && !ReshuffleDiscard())
                {
                    break;
                }
                // Cards are drawn from the front of the list.
                var id = _missionDataManager.DeckCards[0];
                _missionDataManager.DeckCards.RemoveAt(0);
                _missionDataManager.HandCards.Add(id);
                drawn++;
                _messenger.CardAdded(id, null, false);
            }
            // Playability and count updates are sent once per batch, and not at all when nothing
            // was drawn.
            if (drawn > 0)
            {
                UpdateCanPlay();
                _messenger.HandCardCountChanged();
            }
            return drawn;
        }

        public void FillHand()
        {
            // A full or overfull hand gives a count of zero or less, so nothing is drawn; e.g.
            // hand size 5 with 3 in hand draws 2.
            DrawCards(_world.HandSize - _missionDataManager.HandCards.Count);
        }

        public void DiscardCard(MissionCard missionCard)
        {
            // Cards not in the hand are ignored, with no messages and no refill.
            if (!MoveFromHandToDiscard(missionCard))
            {
                return;
            }
            _messenger.Send<IOnMissionCardDiscardedConsumer>(x => x.OnMissionCardDiscarded(missionCard.Id));
            _messenger.HandCardCountChanged();
            FillHand();
        }

        public void TradeCard(MissionCard missionCard, IEntityCanTradeCard tradingEntity)
        {
            // Trades only a card that is in the hand and that the entity accepts.
            if (tradingEntity == null || !tradingEntity.CanTradeCard(missionCard) || !_missionDataManager.HandCards.Contains(missionCard.Id))
            {
                return;
            }
            // Gold is added before the card moves; any amount above the cap is lost.
            _goldService.Add(tradingEntity.GetTradeGold(missionCard));
            // A building that keeps cards holds the traded card till dawn; any other one discards it.
            if (tradingEntity is Building { KeepsCards: true } building)
            {
                StashCard(missionCard, building);
                // Stashed cards are reported as removed rather than discarded.
                _messenger.Send<IOnMissionCardRemovedConsumer>(x => x.OnCardRemove());
            }
            else
            {
                MoveFromHandToDiscard(missionCard);
                _messenger.Send<IOnMissionCardDiscardedConsumer>(x => x.OnMissionCardDiscarded(missionCard.Id));
            }
            // The entity hears of the trade after the card has left the hand.
            tradingEntity.CardTraded(missionCard);
            _messenger.HandCardCountChanged();
            FillHand();
        }

        public bool StashCard(MissionCard missionCard, Building building)
        {
            // Tries the hand, then the deck, then the discard pile, stopping at the first pile
            // that held the card; returns false if none did.
            if (missionCard == null || building == null
                || !(_missionDataManager.HandCards.Remove(missionCard.Id)
                     || _missionDataManager.DeckCards.Remove(missionCard.Id)
                     || _missionDataManager.DiscardedCards.Remove(missionCard.Id)))
            {
                return false;
            }
            building.StashCard(missionCard.Id);
            // Sent even when the card came from the deck or the discard pile.
            _messenger.HandCardCountChanged();
            return true;
        }

        public Guid? StealCard()
        {
            if (_missionDataManager.HandCards.Count == 0)
            {
                return null;
            }
            // A random hand card is taken out of play entirely, going to no pile, and the hand is
            // then refilled.
            var id = _missionDataManager.HandCards[_random.Next(_missionDataManager.HandCards.Count)];
            _missionDataManager.HandCards.Remove(id);
            _messenger.Send<IOnMissionCardRemovedConsumer>(x => x.OnCardRemove());
            _messenger.HandCardCountChanged();
            FillHand();
            return id;
        }

        public void ReturnStashedCards()
        {
            // Loops over a snapshot of the buildings.
            foreach (var building in _missionDataManager.Buildings.Values.OfType<Building>().ToList())
            {
                foreach (var id in building.ReturnStashedCards())
                {
                    // Returned cards go to the discard pile, not the hand, and are announced at
                    // the building's location.
                    _missionDataManager.DiscardedCards.Add(id);
                    _messenger.CardAdded(id, building.Location, false);
                }
            }
        }

        public void CardPlayed(MissionCard missionCard)
        {
            // Cards not in the hand are ignored, so playing the same card twice has no effect.
            if (!_missionDataManager.HandCards.Remove(missionCard.Id))
            {
                return;
            }
            // Use reports whether the card is used up; a used-up card is exhausted and leaves
            // play, and any other goes to the discard pile.
            var exhausted = missionCard.Use();
            if (exhausted)
            {
                missionCard.Exhaust();
                _messenger.Send<IOnMissionCardRemovedConsumer>(x => x.OnCardRemove());
            }
            else
            {
                _missionDataManager.DiscardedCards.Add(missionCard.Id);
            }
            // The played message goes out after the card has moved, and the refill comes last.
            _messenger.CardPlayed(missionCard);
            _messenger.HandCardCountChanged();
            FillHand();
        }

        public void Redraw()
        {
            // Copies the hand because cards are removed while iterating.
            var handCards = _missionDataManager.HandCards.ToList();
            foreach (var id in handCards)
            {
                var card = _missionDataManager.MissionCards[id];
                _missionDataManager.HandCards.Remove(id);
                // Cards flagged to exhaust on redraw leave play instead of being discarded.
                if (card.CardData.ExhaustOnRedraw)
                {
                    card.Exhaust();
                }
                else
                {
                    _missionDataManager.DiscardedCards.Add(id);
                }
            }
            // Draws a full hand; if the deck runs short, the cards just discarded can be
            // reshuffled straight back in.
            DrawCards(_world.HandSize);
            _messenger.Send<IOnMissionRedrawnConsumer>(x => x.OnMissionRedraw(new List<Guid>()));
            _messenger.HandCardCountChanged();
        }

        public void UpdateCanPlay()
        {
            // Each hand card stores whether it can be played and a translated error text, or null
            // when it can.
            foreach (var id in _missionDataManager.HandCards)
            {
                var card = _missionDataManager.MissionCards[id];
                var canPlay = CanPlay(card, out var error);
                card.SetCanPlay(canPlay, canPlay ? null : LocalizationDataManager.TryTranslate(error));
            }
        }

        public bool CanPlay(MissionCard card, out string errorKey)
        {
            // Checks run in a fixed order and only the first failure is reported: not in hand,
            // unplayable, too expensive, then no place for a tile.
            errorKey = null;
            if (!_missionDataManager.HandCards.Contains(card.Id))
            {
                errorKey = NotInHandError;
            }
            else if (card.CardData.Unplayable)
            {
                errorKey = UnplayableError;
            }
            else if (!_goldService.CanPay(card.CardData.Price))
            {
                errorKey = NotEnoughGoldError;
            }
            else if (card.CardData.CardType == CardType.Tile
                     && CardPlayHelper.GetSuitableLocations(card.CardData, _missionDataManager, null).Count == 0)
            {
                // A tile card also needs at least one suitable location on the map.
                errorKey = NoPlaceError;
            }
            return errorKey == null;
        }

        private bool MoveFromHandToDiscard(MissionCard missionCard)
        {
            // A null card, or one not in the hand, returns false and changes no pile.
            if (missionCard == null || !_missionDataManager.HandCards.Remove(missionCard.Id))
            {
                return false;
            }
            _missionDataManager.DiscardedCards.Add(missionCard.Id);
            return true;
        }

        private bool ReshuffleDiscard()
        {
            // An empty discard pile returns false, which makes DrawCards stop.
            if (_missionDataManager.DiscardedCards.Count == 0)
            {
                return false;
            }
            // The whole discard pile is shuffled and appended to the deck, and a reshuffle event
            // is raised.
            var cards = _missionDataManager.DiscardedCards.ToList();
            _missionDataManager.DiscardedCards.Clear();
            Shuffle(cards);
            _missionDataManager.DeckCards.AddRange(cards);
            _messenger.Invoke(new DeckReshuffledEventArgs());
            return true;
        }

        private void Shuffle(List<Guid> cards)
        {
            // Fisher–Yates shuffle: each position, from the end down, swaps with a random index at
            // or below it, e.g. for 3 cards, i=2 picks j in 0..2, then i=1 picks j in 0..1.
            for (var i = cards.Count - 1; i > 0; i--)
            {
                var j = _random.Next(i + 1);
                (cards[i], cards[j]) = (cards[j], cards[i]);
            }
        }
    }
}
