/*
 * Buff data indexed by Code in GameDataManager.Buffs: texts, image, effect prefab, linked perk and
 * status item codes, and raw string settings.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class BuffModel
    {
        public string Code { get; set; }
        public string TitleTranslation { get; set; }
        public string DescriptionTranslation { get; set; }
        public string Image { get; set; }
        public string EffectPrefabName { get; set; }
        public string PerkCode { get; set; }
        public string StatusItemCode { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
