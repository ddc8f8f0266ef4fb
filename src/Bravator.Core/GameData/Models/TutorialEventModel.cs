/*
 * Tutorial event content made of a translated title and description, an image and a video.
 */
namespace Bravator.Core.GameData.Models
{
    public class TutorialEventModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public string Video { get; set; }
    }
}
