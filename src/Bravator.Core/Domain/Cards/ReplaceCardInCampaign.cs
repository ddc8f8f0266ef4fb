/*
 * Swaps a played campaign card for the card named in the spell's settings under the key CardCode.
 */
using System;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Cards
{
    public static class ReplaceCardInCampaign
    {
        public const string CardCode = nameof(CardCode);

        public static bool Apply(SpellModel spell, ICampaignService campaignService, Guid playedCampaignCardId)
        {
            // Missing spell settings, a missing campaign, an absent settings key or a failed
            // removal returns false before anything is added.
            if (spell?.Settings == null || campaignService?.Campaign == null
                || !spell.Settings.TryGetValue(CardCode, out var cardCode)
                || !campaignService.RemoveCard(playedCampaignCardId))
            {
                return false;
            }

            return campaignService.AddCard(cardCode) != null;
        }
    }
}
