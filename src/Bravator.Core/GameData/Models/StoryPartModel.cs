/*
 * Display data for a story part, with translation keys, an Image and a separate ImageLocked.
 */
namespace Bravator.Core.GameData.Models
{
    public class StoryPartModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string LoreTranslation { get; set; }
        public string Image { get; set; }
        public string ImageLocked { get; set; }
    }
}
