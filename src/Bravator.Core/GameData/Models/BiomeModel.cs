/*
 * Data record keyed by biome code, holding sprite names for basic and settled tiles, decoration
 * names and a sound event id.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class BiomeModel
    {
        public BiomeCode Code { get; set; }
        public string[] BasicSpriteName { get; set; }
        public string[] SettledSpriteName { get; set; }
        public string[] DecorationName { get; set; }
        public System.Guid DaySoundEventId { get; set; }
    }
}
