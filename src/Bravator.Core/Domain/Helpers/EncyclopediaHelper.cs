/*
 * Builds card catalogue lists from the global game data, split into fraction, neutral, artifact
 * and bravator groups, and tells whether a card is still sealed. Every list goes through Filter,
 * which applies a group predicate, an optional set of super types and an optional base-tier rule.
 * The sealed state is looked up in one of four progress services, chosen by the kind of card.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Services;
using Bravator.Core.Extensions;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Helpers
{
    public static class EncyclopediaHelper
    {
        public const string NeutralFractionCode = "neutral";

        public static CardModel[] GetAllFractionCards(string fractionCode, HashSet<CardSuperType> superTypes, bool onlyBaseTier)
        {
            // Fraction lists leave out artifacts and bravator cards; a null superTypes set keeps
            // every super type.
            return Filter(x => x.FractionCode == fractionCode && !IsArtifact(x) && !x.IsBravatorCard, superTypes, onlyBaseTier);
        }

        public static CardModel[] GetAllNeutralCards(HashSet<CardSuperType> superTypes, bool onlyBaseTier)
        {
            // A card with an empty fraction code also counts as neutral.
            return Filter(x => (string.IsNullOrEmpty(x.FractionCode) || x.FractionCode == NeutralFractionCode) && !IsArtifact(x) && !x.IsBravatorCard,
                superTypes, onlyBaseTier);
        }

        public static CardModel[] GetAllArtifacts()
        {
            // Artifacts are listed regardless of super type or tier.
            return Filter(IsArtifact, null, false);
        }

        public static CardModel[] GetAllBravatorCards(HashSet<CardSuperType> superTypes, bool onlyBaseTier)
        {
            return Filter(x => x.IsBravatorCard, superTypes, onlyBaseTier);
        }

        public static bool CardIsSealed(this CardModel card, CardsProgressService artifactCardsProgressService,
            CardsProgressService bravatorCardsProgressService, CardsProgressService fractionCardsProgressService,
            CardsProgressService adviserCardsProgressService)
        {
            CardsProgressService service;
            // The checks run in order, so a bravator card uses the bravator service even when it
            // is also an artifact, and an artifact uses the artifact service even when its type is
            // Adviser.
            if (card.IsBravatorCard)
                service = bravatorCardsProgressService;
            else if (IsArtifact(card))
                service = artifactCardsProgressService;
            else if (card.CardType == CardType.Adviser)
                service = adviserCardsProgressService;
            else
                service = fractionCardsProgressService;
            // A missing progress service counts as sealed.
            return service == null || service.IsSealed(card.Code);
        }

        /// <summary>
        /// A card is an artifact either by its type or by having any artifact code.
        /// </summary>
        private static bool IsArtifact(CardModel card) => card.CardType == CardType.Artifact || !string.IsNullOrEmpty(card.ArtifactCode);

        private static CardModel[] Filter(System.Func<CardModel, bool> predicate, HashSet<CardSuperType> superTypes, bool onlyBaseTier)
        {
            // Without a game data manager every list is empty.
            var cards = GlobalScope.GameDataManager?.Cards.Values ?? Enumerable.Empty<CardModel>();
            // Base tier means no other card names this card as its upgrade target. For example, if
            // A upgrades to B, only A survives; when onlyBaseTier is false, the empty set removes
            // nothing.
            var upgrades = onlyBaseTier
                ? new HashSet<string>(cards.Where(x => !string.IsNullOrEmpty(x.UpgradeNextCardCode)).Select(x => x.UpgradeNextCardCode))
                : new HashSet<string>();
            return cards
                .Where(predicate)
                .Where(x => superTypes == null || superTypes.Contains(x.CardType.ToSuperType()))
                .Where(x => !upgrades.Contains(x.Code))
                .ToArray();
        }
    }
}
