using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class BravatorBossModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string CampaignResultImage { get; set; }
        public int Type { get; set; }
        public Dictionary<string, string> Settings { get; set; }
        public string ActNodeInfoIcon { get; set; }
    }
}
