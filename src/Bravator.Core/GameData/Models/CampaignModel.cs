/*
 * Data record for a campaign that names its faction and title key and lists its acts and rewards
 * as plain strings.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class CampaignModel
    {
        public string Code { get; set; }
        public string FractionCode { get; set; }
        public string TitleTranslation { get; set; }
        public List<string> Acts { get; set; }
        public List<string> Rewards { get; set; }
    }
}
