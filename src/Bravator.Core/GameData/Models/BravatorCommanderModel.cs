/*
 * Commander data with texts and an icon, pointing to a unit by UnitCode.
 */
namespace Bravator.Core.GameData.Models
{
    public class BravatorCommanderModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string MissionInfoIcon { get; set; }
        public string UnitCode { get; set; }
    }
}
