/*
 * Data for one node inside an act: texts, image, node type, optional mission and question codes,
 * rewards, crowns, card lists and shop card tables.
 */
using Bravator.Core.Domain.Enums;
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class ActNodeModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public string MissionCode { get; set; }
        /// <summary>
        /// Holds the codes of the following nodes as strings, not as node objects.
        /// </summary>
        public List<string> NextNodes { get; set; }
        public bool EnabledInDemo { get; set; }
        public ActNodeType Type { get; set; }
        public List<string> Rewards { get; set; }
        public string QuestionCode { get; set; }
        public int Crowns { get; set; }
        public List<string> Cards { get; set; }
        /// <summary>
        /// String keys map to integer values, in the same shape as CrownShopCards.
        /// </summary>
        public Dictionary<string, int> ShopCards { get; set; }
        public Dictionary<string, int> CrownShopCards { get; set; }
        public string ActionButtonText { get; set; }
    }
}
