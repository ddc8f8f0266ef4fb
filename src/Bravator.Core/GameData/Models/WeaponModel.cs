/*
 * Data model for a weapon: its code, translation keys for title and description, an image name, an
 * integer tier and a camp code.
 */
namespace Bravator.Core.GameData.Models
{
    public class WeaponModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public int Tier { get; set; }
        public string CampCode { get; set; }
    }
}
