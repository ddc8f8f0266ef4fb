/*
 * Data model for one part of a wave: two clan codes, a spawn point and integer counts keyed by
 * string code.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.GameData.Models
{
    public class WavePartModel
    {
        public string BravatorClanCode { get; set; }
        public string SupportBravatorClanCode { get; set; }
        public Point SpawnLocation { get; set; }
        public Dictionary<string, int> BravatorCount { get; set; }
    }
}
