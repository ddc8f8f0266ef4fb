/*
 * Data record for a dictate, holding display texts, an image and a free-form string-to-string
 * settings map.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class DictateModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
