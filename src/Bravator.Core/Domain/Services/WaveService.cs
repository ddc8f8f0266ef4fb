/*
 * Schedules enemy waves on a mission clock and watches them until all are defeated. The
 * constructor turns wave models into numbered waves ordered by spawn time, each split into parts
 * that have a spawn point and per-code unit counts. Tick advances the clock and spawns every wave
 * that is due through the bravator service. It then checks the spawned waves: it replaces a dead
 * head bravator, marks a part defeated once none of its units are alive, and marks a wave defeated
 * when all of its parts are. Only the first entry of WavesToSpawn is checked, so the list must
 * stay ordered by spawn time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class WaveService : ITickable
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly BravatorService _bravatorService;
        /// <summary>
        /// Holds the units spawned for each part. Spawn fills it, and Tick reads it for head
        /// replacement and defeat checks.
        /// </summary>
        private readonly Dictionary<WavePart, List<IUnit>> _partUnits = new Dictionary<WavePart, List<IUnit>>();
        /// <summary>
        /// Holds the parts already reported defeated, so each part's defeat message is sent once.
        /// </summary>
        private readonly HashSet<WavePart> _defeatedParts = new HashSet<WavePart>();

        public WaveService(IEnumerable<WaveModel> waves, MissionMessenger missionMessenger, BravatorService bravatorService)
        {
            _missionMessenger = missionMessenger;
            _bravatorService = bravatorService;
            NextWaveCountMultiplierToAdd = 0f;
            var number = 0;
            foreach (var model in (waves ?? Enumerable.Empty<WaveModel>()).OrderBy(x => x.SpawnTimeSec))
            {
                // Wave numbers start at 1 and follow spawn-time order.
                var wave = new Wave(++number, model.SpawnTimeSec, 1f, false);
                foreach (var part in model.Parts ?? new List<WavePartModel>())
                {
                    var spawnPoint = new BravatorSpawnPoint(part.SpawnLocation, new BravatorClanSpawnInfo(part.BravatorClanCode));
                    wave.Parts.Add(new WavePart(wave, spawnPoint, part.BravatorCount ?? new Dictionary<string, int>()));
                }

                WavesToSpawn.Add(wave);
            }
        }

        public event Action OnAllWavesDefeated;

        public float NextWaveCountMultiplierToAdd { get; private set; }

        public List<Wave> WavesToSpawn { get; } = new List<Wave>();
        public List<Wave> SpawnedWaves { get; } = new List<Wave>();
        public float WaveSpawnTimeFromStartSec { get; private set; }
        /// <summary>
        /// With no waves at all this is true from the start, because All on an empty list is true.
        /// </summary>
        public bool AllWavesDefeated => WavesToSpawn.Count == 0 && SpawnedWaves.All(x => x.IsDefeated);

        public IEnumerable<Point> WavePartSpawnLocations =>
            WavesToSpawn.SelectMany(x => x.Parts).Select(x => x.Location).Distinct();

        public List<WavePart> GetNearWaveParts()
        {
            return WavesToSpawn.Count == 0 ? new List<WavePart>() : new List<WavePart>(WavesToSpawn[0].Parts);
        }

        public float? GetTimeToSpawnNearWave()
        {
            // Gives null when no waves remain.
            return WavesToSpawn.Count == 0 ? (float?)null : WavesToSpawn[0].SpawnTimeFromStartSec - WaveSpawnTimeFromStartSec;
        }

        public void SpeedUpNextWave()
        {
            var timeLeft = GetTimeToSpawnNearWave();
            if (timeLeft == null || timeLeft <= 0)
            {
                return;
            }

            // The remaining time is rounded up before shifting. With 12.3 s left the shift is 13,
            // and the clamp in ShiftWaves places the wave at the current clock, so the next Tick
            // spawns it.
            ShiftWaves(Mathf.CeilToInt(timeLeft.Value));
        }

        public void ShiftWaves(int timeDelta)
        {
            foreach (var wave in WavesToSpawn)
            {
                // Waves move earlier but never before the current clock, and the clamp keeps their
                // order. A negative delta moves them later.
                wave.SpawnTimeFromStartSec = Mathf.Max(WaveSpawnTimeFromStartSec, wave.SpawnTimeFromStartSec - timeDelta);
            }

            _missionMessenger?.Send<IOnMissionWaveSpawnTimeChangedConsumer>(x => x.OnWaveSpawnTimeChanged(timeDelta));
        }

        public void Tick(float deltaTime)
        {
            WaveSpawnTimeFromStartSec += deltaTime;
            // A loop is used instead of a single check, so several waves that fall due in one
            // large tick all spawn now. Spawn removes the first wave each time, which ends the
            // loop.
            while (WavesToSpawn.Count > 0 && WavesToSpawn[0].SpawnTimeFromStartSec <= WaveSpawnTimeFromStartSec)
            {
                Spawn(WavesToSpawn[0]);
            }

            foreach (var wave in SpawnedWaves)
            {
                if (wave.IsDefeated)
                {
                    continue;
                }

                foreach (var part in wave.Parts)
                {
                    if (part.HeadBravator != null && part.HeadBravator.AliveState != Enums.AliveState.Alive)
                    {
                        // The new head is null when no non-boss unit of the part is still alive.
                        part.HeadBravator = GetHeadBravator(_partUnits[part]);
                    }

                    // A part with no spawned units counts as defeated on the first check, because
                    // All on an empty list is true.
                    if (!_defeatedParts.Contains(part) && _partUnits[part].All(x => x.AliveState != Enums.AliveState.Alive))
                    {
                        _defeatedParts.Add(part);
                        _missionMessenger?.Send<IOnMissionWavePartDefeatedConsumer>(x => x.OnWavePartDefeated(part));
                    }
                }

                if (!wave.Parts.All(_defeatedParts.Contains))
                {
                    continue;
                }

                wave.IsDefeated = true;
                _missionMessenger?.WaveDefeated(new WaveDefeatedEventArgs(wave));
                // This check also requires WavesToSpawn to be empty. Defeated waves are skipped on
                // later ticks, so a wave's defeat triggers this check only once.
                if (AllWavesDefeated)
                {
                    OnAllWavesDefeated?.Invoke();
                }
            }
        }

        private static IUnit GetHeadBravator(List<IUnit> units)
        {
            // Boss units are never chosen as head. The first living non-boss in the list is
            // chosen.
            return units.FirstOrDefault(x => x.AliveState == Enums.AliveState.Alive && !(x is IBravatorBossUnit));
        }

        private void Spawn(Wave wave)
        {
            WavesToSpawn.Remove(wave);
            // Any pending multiplier bonus is applied to this wave only and then cleared.
            wave.WaveMultiplier += NextWaveCountMultiplierToAdd;
            NextWaveCountMultiplierToAdd = 0f;
            foreach (var part in wave.Parts)
            {
                var partUnits = _bravatorService.SpawnWavePart(part);
                part.HeadBravator = GetHeadBravator(partUnits);
                // The units are stored before the spawned message, so consumers and the next Tick
                // can find them.
                _partUnits[part] = partUnits;
                _missionMessenger?.Send<IOnMissionWavePartSpawnedConsumer>(x => x.OnMissionWavePartSpawned(part));
            }

            wave.IsSpawned = true;
            SpawnedWaves.Add(wave);
            _missionMessenger?.WaveSpawned(new WaveSpawnedEventArgs(wave));
        }
    }
}
