/*
 * Data record for a commander, holding translation keys, an image and the codes of a buff and a
 * play-element perk.
 */
namespace Bravator.Core.GameData.Models
{
    public class CommanderModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public string BuffCode { get; set; }
        public string PlayElementPerkCode { get; set; }
    }
}
