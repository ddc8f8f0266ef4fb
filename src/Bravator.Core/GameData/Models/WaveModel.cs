/*
 * Data model for one wave: its spawn time in seconds and its parts.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class WaveModel
    {
        public float SpawnTimeSec { get; set; }
        public List<WavePartModel> Parts { get; set; }
    }
}
