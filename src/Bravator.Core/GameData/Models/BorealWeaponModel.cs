/*
 * Boreal weapon data indexed by Code: texts, image and an integer tier.
 */
namespace Bravator.Core.GameData.Models
{
    public class BorealWeaponModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public int Tier { get; set; }
    }
}
