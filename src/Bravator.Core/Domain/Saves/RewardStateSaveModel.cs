/*
 * Saved state of one reward: its code, offered card codes, the selected card or campaign card id,
 * and whether it was received; Key matches it back to its source.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Saves
{
    public class RewardStateSaveModel
    {
        public string RewardCode { get; set; }
        public int Key { get; set; }
        public List<string> OfferedCards { get; set; } = new List<string>();
        public string SelectedCardCode { get; set; }
        public string SelectedCampaignCardId { get; set; }
        public bool IsReceived { get; set; }
    }
}
