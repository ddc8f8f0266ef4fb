/*
 * Base MonoBehaviour for encyclopedia screens: it builds the bookmark groups the controller shows,
 * exposes fixed bookmark and filter settings, and hides or leaves the screen. GetActiveGroups
 * checks the four factions in a fixed order, then neutral, bravator and artifact cards. It adds a
 * group only when that group has cards, and marks it with an exclamation when a progress service
 * reports something left to reveal.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain;
using UnityEngine;

namespace SceneEncyclopedia
{
    public abstract class BaseEncyclopediaState : MonoBehaviour
    {
        public abstract EncyclopediaFilterType[] ActiveFilterTypes { get; }

        /// <summary>
        /// Rebuilt on every read: each access queries the helper and progress services again and
        /// returns a new list, so callers always see the current reveal state.
        /// </summary>
        public List<EncyclopediaGroup> ActiveGroups => GetActiveGroups();

        public EncyclopediaBookmarkMode StoryBookmarkMode => EncyclopediaBookmarkMode.Enabled;

        public EncyclopediaBookmarkMode ElementsBookmarkMode => EncyclopediaBookmarkMode.Enabled;

        /// <summary>
        /// True here, so the controller lets a filter toggle be switched off and falls back to the
        /// Undefined filter.
        /// </summary>
        public bool InactiveFilterSupported => true;

        public void HideContent()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Virtual so a subclass can change where Back leads; this default returns to the menu
        /// scene.
        /// </summary>
        public virtual void Back()
        {
            SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
        }

        #region private methods

        private List<EncyclopediaGroup> GetActiveGroups()
        {
            var result = new List<EncyclopediaGroup>();

            if (TryAddFaction(out var bookmark, "medieval", EncyclopediaGroupType.Medieval))
                result.Add(bookmark);

            if (TryAddFaction(out bookmark, "arabian", EncyclopediaGroupType.Arabian))
                result.Add(bookmark);

            if (TryAddFaction(out bookmark, "slav", EncyclopediaGroupType.Slav))
                result.Add(bookmark);

            if (TryAddFaction(out bookmark, "asian", EncyclopediaGroupType.Asian))
                result.Add(bookmark);

            // Neutral cards get an exclamation when any one of them needs reveal through the
            // faction card progress service. The bravator and artifact groups below ask their own
            // services for a single answer.
            var neutralCards = EncyclopediaHelper.GetAllNeutralCards(null, false);
            if (neutralCards.Length != 0)
            {
                var hasExclamation =
                    neutralCards.Any(x => GlobalScope.FractionCardsProgressService.NeedsReveal(x.Code));
                result.Add(new EncyclopediaGroup(EncyclopediaGroupType.Neutral, hasExclamation));
            }

            var bravatorCards = EncyclopediaHelper.GetAllBravatorCards(null, true);
            if (bravatorCards.Length != 0)
            {
                var hasExclamation = GlobalScope.BravatorCardsProgressService.SomeItemsNeedsReveal();
                result.Add(new EncyclopediaGroup(EncyclopediaGroupType.Bravator, hasExclamation));
            }

            var artifactCards = EncyclopediaHelper.GetAllArtifacts();
            if (artifactCards.Length != 0)
            {
                var hasExclamation = GlobalScope.ArtifactCardsProgressService.SomeItemsNeedsReveal();
                result.Add(new EncyclopediaGroup(EncyclopediaGroupType.Artifact, hasExclamation));
            }

            return result;
        }

        private static bool TryAddFaction(out EncyclopediaGroup result, string fractionCode,
            EncyclopediaGroupType encyclopediaGroupType)
        {
            // Lazy so the card lookup runs only when the faction is available, because the &&
            // short-circuits, and runs once even though Value is read twice below.
            var cards = new System.Lazy<CardModel[]>(() =>
                EncyclopediaHelper.GetAllFractionCards(fractionCode, null, true));

            if (GlobalScope.FractionService.IsAvailableFaction(fractionCode) &&
                cards.Value.Length != 0)
            {
                // Adviser cards track their reveal state in a separate progress service from the
                // other faction cards.
                var hasExclamation = cards.Value.Any(x =>
                    x.CardType == CardType.Adviser
                        ? GlobalScope.AdviserCardsProgressService.NeedsReveal(x.Code)
                        : GlobalScope.FractionCardsProgressService.NeedsReveal(x.Code));


                result = new EncyclopediaGroup(encyclopediaGroupType, hasExclamation);

                return true;
            }

            result = null;
            return false;
        }

        #endregion
    }
}
