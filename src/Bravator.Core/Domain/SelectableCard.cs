/*
 * Immutable card choice offered for selection, optionally tied to a campaign card instance, with a
 * recommendation tag and an upgrade-preview flag.
 */
using System;

namespace Bravator.Core.Domain
{
    public class SelectableCard
    {
        public enum RecommendationState
        {
            None,
            Default,
            Normal,
            Neutral,
            Regular,
            Class,
            MeetsRecommendation
        }

        public string CardCode { get; }
        public Guid? CampaignCardId { get; }
        public RecommendationState Recommendation { get; }
        public bool ShowUpgradeDraft { get; }

        /// <summary>
        /// Recommendation defaults to Normal rather than None, and CampaignCardId stays null unless
        /// an id is passed.
        /// </summary>
        public SelectableCard(string cardCode, Guid? campaignCardId = null,
            RecommendationState recommendation = RecommendationState.Normal, bool showUpgradeDraft = false)
        {
            CardCode = cardCode;
            CampaignCardId = campaignCardId;
            Recommendation = recommendation;
            ShowUpgradeDraft = showUpgradeDraft;
        }
    }
}
