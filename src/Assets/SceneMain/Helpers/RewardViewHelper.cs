/*
 * Chooses the text describing a reward, where null means no description. An explicit translation
 * key on the model wins over everything else. Otherwise only card-adding rewards get text. The
 * text is chosen by card fraction, and for faction-free and faction fractions by the single card
 * super type the filter asks for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.Helpers
{
    public static class RewardViewHelper
    {
        public static string GetRewardDescription(RewardModel model)
        {
            // Any non-null key is translated, even if other fields would also produce text.
            if (model.AnswerActionDescriptionTranslation != null)
            {
                return LocalizationDataManager.Translate(model.AnswerActionDescriptionTranslation);
            }
            
            // Every reward type other than the two card-adding ones yields null.
            if (model.RewardTypeCode != RewardTypeCode.AddSingleCard &&
                model.RewardTypeCode != RewardTypeCode.AddMultiCard)
                return null;

            switch (model.CardFraction)
            {
                case CardFractionCode.None:
                    return GetDescriptionByCardSuperType(model.CardSuperTypes);
                case CardFractionCode.Artifact:
                    string artifactAddRewardDescription;
                    // A count of 0 uses the shop artifact text; any other count uses the random
                    // artifact card text.
                    if (model.RewardAddCardCount==0)
                    {
                        // No arguments are supplied, so the translated text must not contain
                        // placeholders.
                        artifactAddRewardDescription = string.Format(LocalizationDataManager.Translate("ShopNode_AddArtifact_Description"));
                    }
                    else
                    {
                        artifactAddRewardDescription = string.Format(LocalizationDataManager.Translate("AddRandomArtifactCardRewardDescription"));
                    }
                    return artifactAddRewardDescription;
                case CardFractionCode.Neutral:
                    return string.Format(LocalizationDataManager.Translate("AddRandomNeutralCardRewardDescription"));
                case CardFractionCode.AnotherFaction:
                    return string.Format(LocalizationDataManager.Translate("AddRandomAnotherFactionCardRewardDescription"));
                case CardFractionCode.Heroic:
                case CardFractionCode.Arcane:
                case CardFractionCode.Aqueous:
                case CardFractionCode.Forest:
                    return GetDescriptionByCardSuperType(model.CardSuperTypes);
                // Fractions not listed here throw.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The filter maps super type to count, and only entries with a positive count are treated
        /// as requested.
        /// </summary>
        private static string GetDescriptionByCardSuperType(Dictionary<CardSuperType, int> cardFilter)
        {
            var cardSuperTypes = cardFilter
                ?.Where(x => x.Value > 0)
                .Select(x => x.Key)
                .ToArray();
            // A null filter, no positive entry or more than one gives the generic text; {Tile:2,
            // Spell:0} gives tile text, while {Tile:1, Spell:1} gives generic text.
            if (cardSuperTypes == null || cardSuperTypes.Length != 1)
                return LocalizationDataManager.Translate("AddRandomCardRewardDescription");

            // A single requested super type other than Tile or Spell maps to null, so the method
            // returns null.
            string textKey = cardSuperTypes.First() switch
            {
                CardSuperType.Tile => "AddRandomTileCardRewardDescription",
                CardSuperType.Spell => "AddRandomSpellCardRewardDescription",
                _ => null
            };

            return textKey == null ? null : LocalizationDataManager.Translate(textKey);
        }
    }
}
