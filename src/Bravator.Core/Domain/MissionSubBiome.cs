/*
 * Wraps a biome model for a mission, replacing null sprite and decoration arrays with empty ones
 * so callers can enumerate them directly. It also derives atlas and isle image names from the
 * biome code's string form.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class MissionSubBiome
    {
        public MissionSubBiome(BiomeModel biome)
        {
            Biome = biome.Code;
            SubBiomeCode = biome.Code.ToString();
            BasicSpriteNames = biome.BasicSpriteName ?? new string[0];
            SettledSpriteNames = biome.SettledSpriteName ?? new string[0];
            DecorationNames = biome.DecorationName ?? new string[0];
        }

        public BiomeCode Biome { get; }
        public string SubBiomeCode { get; }
        public string[] BasicSpriteNames { get; }
        public string[] SettledSpriteNames { get; }
        public string[] DecorationNames { get; }
        /// <summary>
        /// Each atlas name is the code string plus a fixed suffix: a code whose string is X gives
        /// XDirt, XUnits, XSky and XTile.
        /// </summary>
        public string DirtAtlas => SubBiomeCode + "Dirt";
        public string UnitsAtlas => SubBiomeCode + "Units";
        public string SkyAtlas => SubBiomeCode + "Sky";
        public string TileAtlas => SubBiomeCode + "Tile";
        /// <summary>
        /// Lowercasing with the invariant culture keeps the image name the same on every device
        /// locale.
        /// </summary>
        public string MissionIsleImage => "mission_isle_" + SubBiomeCode.ToLowerInvariant();
    }
}
