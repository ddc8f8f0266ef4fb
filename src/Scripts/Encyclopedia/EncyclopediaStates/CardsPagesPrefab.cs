/*
 * Shows a group's cards on the encyclopedia's double pages and works out which card-type filters
 * to offer. Init and FilterToggleChanged both fill CurrentCards through GetFilteredCards, which
 * fetches the group's cards from EncyclopediaHelper, narrows them by the filter's super type and
 * sorts them. UpdateContent then maps the current double page's slice of that array onto the fixed
 * _cards slots, and MaxDoublePageIndex derives the last page from the same two lengths. GetFilters
 * reads the group from EncyclopediaController.Instance rather than from a parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Extensions;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.Domain.Helpers;

using Bravator.Core.Domain.Environments;

using UnityEngine;

namespace SceneEncyclopedia
{
    public class CardsPagesPrefab : BasePagesEncyclopediaState
    {
        public override EncyclopediaModeType Type => EncyclopediaModeType.Cards;
        public override EncyclopediaFilterType[] ActiveFilterTypes => GetFilters();

        /// <summary>
        /// Last zero-based double-page index, with one page for each full or partial set of
        /// _cards.Length cards. With 8 slots, 20 cards gives 20/8 = 2 remainder 4, so index 2. 16
        /// cards gives 2 with no remainder, so index 1. 0 cards gives -1, which the clamp raises to
        /// 0.
        /// </summary>
        protected override int MaxDoublePageIndex
        {
            get
            {
                var cardsCount = _cards.Length;
                var pagesCount = CurrentCards.Length / cardsCount;
                var result = CurrentCards.Length % cardsCount == 0 ? pagesCount - 1 : pagesCount;

                return result < 0 ? 0 : result;
            }
        }

        /// <summary>
        /// Card slots for one double page; their count is the page size used by MaxDoublePageIndex
        /// and UpdateContent.
        /// </summary>
        [SerializeField] private EncyclopediaCardPrefab[] _cards;

        public CardModel[] CurrentCards { get; set; }

        public IEncyclopediaState Init(int doublePageIndex, EncyclopediaGroupType currentGroupType, EncyclopediaFilterType activeFilter)
        {
            CurrentCards = GetFilteredCards(currentGroupType, activeFilter);
            gameObject.SetActive(true);
            GetFilters();

            return BaseInit(doublePageIndex);
        }

        public override void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
        {
            // A new filter changes the card list, so the view goes back to double page 0 and is
            // redrawn; the old page index could lie past the new MaxDoublePageIndex.
            CurrentCards = GetFilteredCards(groupType, activeFilter);

            ChangePage(0);
            UpdateContent();
        }

        protected override void UpdateContent()
        {
            var cardsCount = _cards.Length;
            // Walks the global indices of the current double page: with 8 slots on page 2 that is
            // 16 to 23, and localIndex maps them back to slots 0 to 7. Indices past the end of
            // CurrentCards hide their slot, so with 20 cards, slots 4 to 7 are hidden on that
            // page.
            for (var cardIndex = cardsCount * CurrentDoublePageIndex; cardIndex < cardsCount * (CurrentDoublePageIndex + 1); cardIndex++)
            {
                var localIndex = cardIndex - _cards.Length * CurrentDoublePageIndex;

                if (CurrentCards.Length <= cardIndex)
                {
                    _cards[localIndex].Hide();
                }
                else
                {
                    _cards[localIndex].Init(CurrentCards[cardIndex], CurrentDoublePageIndex);
                }
            }
        }

        private EncyclopediaFilterType[] GetFilters()
        {
            CardModel[] cards;

            // Same switch as GetFilteredCards but passes null where that method passes the
            // selected super types; Artifact and Bravator ignore the filter in both, and any other
            // group throws ArgumentOutOfRangeException.
            switch (EncyclopediaController.Instance.CurrentGroupType)
            {
                case EncyclopediaGroupType.Medieval:
                case EncyclopediaGroupType.Arabian:
                case EncyclopediaGroupType.Asian:
                case EncyclopediaGroupType.Slav:
                    cards = EncyclopediaHelper.GetAllFractionCards(EncyclopediaController.Instance.CurrentGroupType.ToFactionCodeString(), null, true);
                    break;
                case EncyclopediaGroupType.Neutral:
                    cards = EncyclopediaHelper.GetAllNeutralCards(null, false);
                    break;
                case EncyclopediaGroupType.Artifact:
                    cards = EncyclopediaHelper.GetAllArtifacts();
                    break;
                case EncyclopediaGroupType.Bravator:
                    cards = EncyclopediaHelper.GetAllBravatorCards(null, true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            var filters = new List<EncyclopediaFilterType>();
            if (cards.Any(x => x.CardType.ToSuperType() == CardSuperType.Spell))
            {
                filters.Add(EncyclopediaFilterType.Spell);
            }
            if (cards.Any(x => x.CardType.ToSuperType() == CardSuperType.Tile))
            {
                filters.Add(EncyclopediaFilterType.Tile);
            }
            if (cards.Any(x => x.CardType.ToSuperType() == CardSuperType.Adviser))
            {
                filters.Add(EncyclopediaFilterType.Adviser);
            }

            // Fewer than two super types present yields an empty array, so a group whose cards
            // share one super type gets no filters at all.
            return filters.Count > 1 
                ? filters.ToArray() 
                : Array.Empty<EncyclopediaFilterType>();
        }

        private CardModel[] GetFilteredCards(EncyclopediaGroupType currentGroupType, EncyclopediaFilterType activeFilter)
        {
            CardModel[] cards;
            switch (currentGroupType)
            {
                case EncyclopediaGroupType.Medieval:
                case EncyclopediaGroupType.Arabian:
                case EncyclopediaGroupType.Asian:
                case EncyclopediaGroupType.Slav:
                    cards = EncyclopediaHelper.GetAllFractionCards(currentGroupType.ToFactionCodeString(), GetCardSuperTypesFromFilter(activeFilter), true);
                    break;
                case EncyclopediaGroupType.Neutral:
                    cards = EncyclopediaHelper.GetAllNeutralCards(GetCardSuperTypesFromFilter(activeFilter), false);
                    break;
                case EncyclopediaGroupType.Artifact:
                    cards = EncyclopediaHelper.GetAllArtifacts();
                    break;
                case EncyclopediaGroupType.Bravator:
                    cards = EncyclopediaHelper.GetAllBravatorCards(null, true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // OrderBy on the CardIsSealed bool puts cards for which it returns false first, then
            // sorts by rarity and by card type enum order; LINQ ordering is stable, so ties keep
            // EncyclopediaHelper's order.
            return cards
                .OrderBy(x =>
                    EncyclopediaHelper.CardIsSealed(x, GlobalScope.ArtifactCardsProgressService, GlobalScope.BravatorCardsProgressService, GlobalScope.FractionCardsProgressService, GlobalScope.AdviserCardsProgressService))
                .ThenBy(x => x.CardRareType)
                .ThenBy(x => x.CardType)
                .ToArray();
        }

        /// <summary>
        /// Maps a filter to a one-element super-type set; any other filter value returns null, the
        /// same argument GetFilters passes for its fetch.
        /// </summary>
        private static HashSet<CardSuperType> GetCardSuperTypesFromFilter(EncyclopediaFilterType activeFilter)
        {
            switch (activeFilter)
            {
                case EncyclopediaFilterType.Spell:
                    return new HashSet<CardSuperType> { CardSuperType.Spell };
                case EncyclopediaFilterType.Tile:
                    return new HashSet<CardSuperType> { CardSuperType.Tile };
                case EncyclopediaFilterType.Adviser:
                    return new HashSet<CardSuperType> { CardSuperType.Adviser };
                default:
                    return null;
            }
        }
    }
}
