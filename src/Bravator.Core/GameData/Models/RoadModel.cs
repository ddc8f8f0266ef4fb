/*
 * Road piece set for the listed biomes that maps each Rotation to a string for dead-end, straight
 * and curve pieces.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class RoadModel
    {
        public BiomeCode[] Biomes { get; set; }
        public Dictionary<Rotation, string> DeadEnd { get; set; }
        public Dictionary<Rotation, string> Straight { get; set; }
        public Dictionary<Rotation, string> Curve { get; set; }
    }
}
