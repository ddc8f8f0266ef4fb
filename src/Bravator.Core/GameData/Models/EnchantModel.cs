/*
 * Data record for an enchant keyed by EnchantCode, holding display texts, a normal image and an
 * error image, free-form settings, and a flag that keeps it out of rewards.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class EnchantModel
    {
        public EnchantCode Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public string ImageError { get; set; }
        public bool ExcludeFromRewards { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
