/*
 * Display data for one element keyed by the ElementCode enum, holding icons, three
 * Color32DataModel colors, mission buffs keyed by integer and mission perk images.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class ElementModel
    {
        public ElementCode Code { get; set; }
        public string TitleTranslation { get; set; }
        public string Icon { get; set; }
        public string TooltipImage { get; set; }
        public Color32DataModel Color { get; set; }
        public Color32DataModel AltColor { get; set; }
        public Color32DataModel FontColor { get; set; }
        public Dictionary<int, string> MissionBuffs { get; set; }
        public string[] MissionPerkImages { get; set; }
    }
}
