/*
 * Tooltip entry holding a code with title and description translation keys.
 */
namespace Bravator.Core.GameData.Models
{
    public class TooltipsModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
    }
}
