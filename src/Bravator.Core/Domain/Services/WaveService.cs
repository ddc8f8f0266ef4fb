using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Services
{
    public class WaveService : ITickable
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly BravatorService _bravatorService;
        private readonly Dictionary<Wave, List<IUnit>> _waveUnits = new Dictionary<Wave, List<IUnit>>();

        public WaveService(IEnumerable<WaveModel> waves, MissionMessenger missionMessenger, BravatorService bravatorService)
        {
            _missionMessenger = missionMessenger;
            _bravatorService = bravatorService;
            NextWaveCountMultiplierToAdd = 0f;
            var number = 0;
            foreach (var model in (waves ?? Enumerable.Empty<WaveModel>()).OrderBy(x => x.SpawnTimeSec))
            {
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
        public bool AllWavesDefeated => WavesToSpawn.Count == 0 && SpawnedWaves.All(x => x.IsDefeated);

        public IEnumerable<Point> WavePartSpawnLocations =>
            WavesToSpawn.SelectMany(x => x.Parts).Select(x => x.Location).Distinct();

        public List<WavePart> GetNearWaveParts()
        {
            return WavesToSpawn.Count == 0 ? new List<WavePart>() : new List<WavePart>(WavesToSpawn[0].Parts);
        }

        public float? GetTimeToSpawnNearWave()
        {
            return WavesToSpawn.Count == 0 ? (float?)null : WavesToSpawn[0].SpawnTimeFromStartSec - WaveSpawnTimeFromStartSec;
        }

        public void SpeedUpNextWave()
        {
            var timeLeft = GetTimeToSpawnNearWave();
            if (timeLeft == null || timeLeft <= 0)
            {
                return;
            }

            foreach (var wave in WavesToSpawn)
            {
                wave.SpawnTimeFromStartSec -= timeLeft.Value;
            }
        }

        public void Tick(float deltaTime)
        {
            WaveSpawnTimeFromStartSec += deltaTime;
            while (WavesToSpawn.Count > 0 && WavesToSpawn[0].SpawnTimeFromStartSec <= WaveSpawnTimeFromStartSec)
            {
                Spawn(WavesToSpawn[0]);
            }

            foreach (var wave in SpawnedWaves)
            {
                if (wave.IsDefeated || _waveUnits[wave].Any(x => x.AliveState == Enums.AliveState.Alive))
                {
                    continue;
                }

                wave.IsDefeated = true;
                _missionMessenger?.WaveDefeated(new WaveDefeatedEventArgs(wave));
                if (AllWavesDefeated)
                {
                    OnAllWavesDefeated?.Invoke();
                }
            }
        }

        private void Spawn(Wave wave)
        {
            WavesToSpawn.Remove(wave);
            wave.WaveMultiplier += NextWaveCountMultiplierToAdd;
            NextWaveCountMultiplierToAdd = 0f;
            var units = new List<IUnit>();
            for (var i = 0; i < wave.Parts.Count; i++)
            {
                var part = wave.Parts[i];
                var partUnits = _bravatorService.SpawnWavePart(part);
                part.HeadBravator = partUnits.FirstOrDefault();
                units.AddRange(partUnits);
            }

            wave.IsSpawned = true;
            SpawnedWaves.Add(wave);
            _waveUnits[wave] = units;
            _missionMessenger?.WaveSpawned(new WaveSpawnedEventArgs(wave));
        }
    }
}
