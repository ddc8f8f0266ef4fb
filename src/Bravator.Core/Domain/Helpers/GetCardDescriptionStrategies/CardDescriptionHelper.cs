/*
 * Builds one bold, comma-separated line of localized property labels for a card, from the card
 * data model and, when given, a card instance and a playable card. Flags are checked in a fixed
 * order, so labels always appear in that order. A pooled list collects the labels and is released
 * before the joined string is returned.
 */
using System.Linq;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using UnityEngine.Pool;

namespace Bravator.Core.Domain.Helpers.GetCardDescriptionStrategies
{
    public static class CardDescriptionHelper
    {
        /// <summary>
        /// Returns an empty string when no label applies; for example, a model with IsLoop plus a
        /// card with IsStatic gives "&lt;b&gt;" + loop label + ", " + static label + "&lt;/b&gt;".
        /// </summary>
        public static string GetCardPropertyDescription(ICardData model, ICard card = null, IPlayableCard playableCard = null)
        {
            var str = string.Empty;
            var list = CollectionPool<System.Collections.Generic.List<string>, string>.Get();
            // For this and the next six flags, a true value on either the model or the card adds
            // the label; a null card never matches the pattern, so only the model counts then.
            if (model.IsFavourite || card is { IsFavourite: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_IsFavourite"));
            }
            if (model.IsLoop || card is { IsLoop: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_IsLoop"));
            }
            if (model.IsStatic || card is { IsStatic: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_IsStatic"));
            }
            if (model.IsGoldScale || card is { IsGoldScale: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_IsGoldScale"));
            }
            if (model.IsGoldMultiplier || card is { IsGoldMultiplier: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_IsGoldMultiplier"));
            }
            if (model.IsDeathGrow || card is { IsDeathGrow: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_IsDeathGrow"));
            }
            if (model.FreeMove || card is { FreeMove: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_FreeMove"));
            }
            // From here on the flags come from the model alone; the card instance is ignored for
            // them.
            if (model.ExhaustOnRedraw)
            {
                list.Add(LocalizationDataManager.Translate("Card_IsEthereal"));
            }
            if (model.RememberUseCountDuringCampaign)
            {
                list.Add(LocalizationDataManager.Translate("Card_RememberUseCountDuringCampaign"));
            }
            if (model.IsHoliday)
            {
                list.Add($"<b>{LocalizationDataManager.Translate("HolidayName")}</b>");
            }

            // A null playableCard fails the pattern, so this label needs a playable card with the
            // flag set.
            if (playableCard is { IsRandomInHandCardModelForUniversalCardActive: true })
            {
                list.Add(LocalizationDataManager.Translate("Card_IsUniversal"));
            }
            if (list.Any())
            {
                str = $"<b>{string.Join(", ", list)}</b>";
            }
            // The joined string is built before the list goes back to the pool, so reuse of the
            // list cannot change the result.
            CollectionPool<System.Collections.Generic.List<string>, string>.Release(list);
            return str;
        }
    }
}
