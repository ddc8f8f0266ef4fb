/*
 * Display data for a reward type keyed by the RewardTypeCode enum, holding a title, an action text
 * and an image.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class RewardTypeModel
    {
        public RewardTypeCode Code { get; set; }
        public string TitleTranslation { get; set; }
        public string ActionTranslation { get; set; }
        public string Image { get; set; }
    }
}
