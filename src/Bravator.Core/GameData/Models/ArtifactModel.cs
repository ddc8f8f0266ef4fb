/*
 * Artifact data indexed by Code in GameDataManager.Artifacts: texts, image, per-element integer
 * values, mission perk and buff codes, and string settings.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class ArtifactModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string Description { get; set; }
        public string DescriptionTranslation { get; set; }
        public Dictionary<ElementCode, int> ElementsToEmpower { get; set; }
        public string[] MissionPerks { get; set; }
        public string[] MissionPerkBuffs { get; set; }
        /// <summary>
        /// Values are stored as raw strings, with no typing at this level.
        /// </summary>
        public Dictionary<string, string> Settings { get; set; }
        public string Image { get; set; }
    }
}
