/*
 * Decides whether a campaign card can take an enchant and lists the campaign cards offered for
 * enchanting, using the same check as a filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Helpers
{
    public static class EnchantHelper
    {
        /// <summary>
        /// Returns false with a reason key for a missing card or a None code, for bravator or curse
        /// cards, and for a card that already has this enchant; reason is null on success.
        /// </summary>
        public static bool CanEnchant(ICard card, EnchantCode enchantCode, out string reason)
        {
            if (card == null || enchantCode == EnchantCode.None)
            {
                reason = "EnchantErrorNoCard";
                return false;
            }

            if (card.CardData.IsBravatorCard || card.CardData.IsCurse)
            {
                reason = "EnchantErrorCardNotSupported";
                return false;
            }

            // A card that carries a different enchant still passes.
            if (card.EnchantCode == enchantCode)
            {
                reason = "EnchantErrorAlreadyEnchanted";
                return false;
            }

            reason = null;
            return true;
        }

        public static SelectableCard[] GetCardsToSelect(EnchantCode enchantCode, ICampaignService campaignService,
            ICollection<Guid> excludedCardIds = null)
        {
            var campaign = campaignService?.Campaign;
            if (campaign == null)
            {
                return new SelectableCard[0];
            }

            // With EnchantCode.None the CanEnchant filter is skipped, so the separate bravator and
            // curse filter is what still excludes those cards.
            return campaign.Cards.Values
                .Where(x => excludedCardIds == null || !excludedCardIds.Contains(x.Id))
                .Where(x => enchantCode == EnchantCode.None || CanEnchant(x, enchantCode, out _))
                .Where(x => !x.CardData.IsBravatorCard && !x.CardData.IsCurse)
                .Select(x => new SelectableCard(x.CardCode, x.Id))
                .ToArray();
        }
    }
}
