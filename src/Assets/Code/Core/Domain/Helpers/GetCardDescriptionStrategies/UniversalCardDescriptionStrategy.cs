/*
 * Produces a card's text from its translated description, with <card_tier> replaced by the tier,
 * followed by any property description. An empty key skips the first part. No stats, element
 * header or game data lookups are added, and no playable card is passed on.
 */
using System.Text;
using Bravator.Core.Common.Helpers;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;

namespace Bravator.Core.Domain.Helpers.GetCardDescriptionStrategies
{
    public static class UniversalCardDescriptionStrategy
    {
        public static string GetDescription(ICardData model, ICard card)
        {
            var description = new StringBuilder();
            var descriptionKey = model.DescriptionTranslation;
            if (!string.IsNullOrEmpty(descriptionKey))
            {
                var cardDescription = LocalizationDataManager.Translate(descriptionKey);
                description.AppendLine(cardDescription.Replace("<card_tier>", model.Tier.ToString()));
            }

            var additionalCardDescription = CardDescriptionHelper.GetCardPropertyDescription(model, card, null);
            if (!string.IsNullOrEmpty(additionalCardDescription))
            {
                description.AppendLine(additionalCardDescription);
            }

            return description.ToString();
        }
    }
}
