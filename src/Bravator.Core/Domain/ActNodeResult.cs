/*
 * Holds the outcome of finishing an act node: the node, whether it was won, the corruption before
 * the increment and the increment itself. It also holds a campaign result, set only when the
 * campaign ended.
 */
namespace Bravator.Core.Domain
{
    public class ActNodeResult
    {
        public ActNode Node { get; }
        public bool IsWin { get; }
        public int CorruptionBeforeAddingIncrement { get; }
        public int CorruptionIncrement { get; }
        public CampaignResult CampaignResult { get; }
        /// <summary>
        /// True exactly when a campaign result was passed to the constructor.
        /// </summary>
        public bool IsCampaignFinished => CampaignResult != null;

        public ActNodeResult(ActNode node, bool isWin, int corruptionBeforeAddingIncrement, int corruptionIncrement, CampaignResult campaignResult)
        {
            Node = node;
            IsWin = isWin;
            CorruptionBeforeAddingIncrement = corruptionBeforeAddingIncrement;
            CorruptionIncrement = corruptionIncrement;
            CampaignResult = campaignResult;
        }
    }
}
