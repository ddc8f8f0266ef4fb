/*
 * Immutable summary of a finished campaign: outcome, faction, score and rank, experience before
 * and after, the boss code, the gathered statistics and the codes of cards unsealed along the way.
 * Every value is set once by the constructor.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain
{
    public class CampaignResult
    {
        public bool IsWin { get; }
        public string FractionCode { get; }
        public int Score { get; }
        public string Rank { get; }
        public int StartExp { get; }
        public int EndExp { get; }
        public string CampaignResultBossCode { get; }
        public CampaignStatistic CampaignStatistic { get; }
        /// <summary>
        /// The set is stored as passed in, so later changes by the caller show through it.
        /// </summary>
        public HashSet<string> UnsealedCardsDuringCampaign { get; }

        public CampaignResult(bool isWin, string fractionCode, int score, string rank, int startExp, int endExp,
            string campaignResultBossCode, CampaignStatistic campaignStatistic, HashSet<string> unsealedCardsDuringCampaign)
        {
            IsWin = isWin;
            FractionCode = fractionCode;
            Score = score;
            Rank = rank;
            StartExp = startExp;
            EndExp = endExp;
            CampaignResultBossCode = campaignResultBossCode;
            CampaignStatistic = campaignStatistic;
            UnsealedCardsDuringCampaign = unsealedCardsDuringCampaign;
        }
    }
}
