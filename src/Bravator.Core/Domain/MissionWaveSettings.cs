/*
 * Flattens wave models into one list of spawn points ordered by wave spawn time. Parts keep their
 * order within a wave, and a null parts list counts as empty.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class MissionWaveSettings
    {
        public MissionWaveSettings(IEnumerable<WaveModel> waves)
        {
            // A support clan is attached only when its code is non-empty; otherwise the spawn
            // point gets null for it.
            OrderedBravatorSpawnPoints = waves
                .OrderBy(x => x.SpawnTimeSec)
                .SelectMany(x => x.Parts ?? new List<WavePartModel>())
                .Select(x => new BravatorSpawnPoint(x.SpawnLocation, new BravatorClanSpawnInfo(x.BravatorClanCode),
                    string.IsNullOrEmpty(x.SupportBravatorClanCode) ? null : new BravatorClanSpawnInfo(x.SupportBravatorClanCode)))
                .ToList();
        }

        public List<BravatorSpawnPoint> OrderedBravatorSpawnPoints { get; }
    }
}
