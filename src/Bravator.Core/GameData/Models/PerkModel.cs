/*
 * Data record for a perk, holding display data, a hidden flag, its category and an array of
 * attribute upgrades.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class PerkModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public bool IsHidden { get; set; }
        public PerkCategory PerkCategory { get; set; }
        public AttributeUpgradeModel[] Upgrades { get; set; }
    }
}
