/*
 * Display data for one corruption level, with no code of its own.
 */
namespace Bravator.Core.GameData.Models
{
    public class CorruptionLevelModel
    {
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
    }
}
