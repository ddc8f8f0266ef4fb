/*
 * Tutorial step keyed by an integer code, holding text and an image.
 */
namespace Bravator.Core.GameData.Models
{
    public class TutorialStepModel
    {
        public int Code { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
    }
}
