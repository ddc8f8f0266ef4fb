/*
 * Display data for an item, holding its code, title and description translation keys, and an
 * image.
 */
namespace Bravator.Core.GameData.Models
{
    public class ItemModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
    }
}
