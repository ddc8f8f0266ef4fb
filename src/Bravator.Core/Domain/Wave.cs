/*
 * One enemy wave with a new Guid per instance, its number, spawn time in seconds from start,
 * multiplier and loop flag. Spawn time, multiplier and the spawned and defeated flags can be
 * changed, and parts are added to the list the wave owns.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain
{
    public class Wave
    {
        public Wave(int number, float spawnTimeFromStartSec, float waveMultiplier, bool isLoopWave)
        {
            Number = number;
            SpawnTimeFromStartSec = spawnTimeFromStartSec;
            WaveMultiplier = waveMultiplier;
            IsLoopWave = isLoopWave;
        }

        public Guid Code { get; } = Guid.NewGuid();
        public int Number { get; }
        public float SpawnTimeFromStartSec { get; set; }
        public float WaveMultiplier { get; set; }
        public bool IsLoopWave { get; }
        public bool IsSpawned { get; set; }
        public bool IsDefeated { get; set; }
        public List<WavePart> Parts { get; } = new List<WavePart>();
    }
}
