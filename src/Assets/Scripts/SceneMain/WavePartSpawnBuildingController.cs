/*
 * Places one WavePartSpawnBuilding at each wave-part spawn location when the mission initialises,
 * and keeps those buildings primed for the upcoming wave. OnMissionInit creates the buildings
 * before its first preparation pass. Each spawned wave part then triggers another pass over the
 * service's near wave parts.
 */
using System.Collections.Generic;
using Core;
using JetBrains.Annotations;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Components;
using UnityEngine;

namespace SceneMain
{
    public class WavePartSpawnBuildingController : MissionMonoBehaviour, IOnMissionInitConsumer, 
        IOnMissionWavePartSpawnedConsumer
    {
        [SerializeField] 
        [NotNull]
        public WavePartSpawnBuilding WavePartSpawnBuildingPrefab;
        
        /// <summary>
        /// The map is keyed by location, so a location repeated by the wave service still gets a
        /// single building.
        /// </summary>
        private readonly Dictionary<Point, WavePartSpawnBuilding> _spawnPlaceBuildings = new Dictionary<Point, WavePartSpawnBuilding>();
        
        public void OnMissionInit()
        {
            foreach(var location in MissionEnvironment.WaveService.WavePartSpawnLocations)
            {
                CreateWavePartSpawnBuilding(location);
            }

            TryPreparingTimerToNextWave();
        }

        private void CreateWavePartSpawnBuilding(Point location)
        {
            // Skipping existing keys keeps Dictionary.Add from throwing on a duplicate location.
            if(!_spawnPlaceBuildings.ContainsKey(location))
            {
                var building = Instantiate(WavePartSpawnBuildingPrefab, transform);
                building.Init(location);
                _spawnPlaceBuildings.Add(location, building);
            }
        }

        private void TryPreparingTimerToNextWave()
        {
            var waveParts = MissionEnvironment.WaveService.GetNearWaveParts();
            // A null result means nothing to prepare; an empty collection simply runs no
            // iterations.
            if(waveParts == null)
            {
                return;
            }

            foreach(var waveData in waveParts)
            {
                // Wave parts whose location has no building are skipped without error.
                if(_spawnPlaceBuildings.TryGetValue(waveData.Location, out var building))
                {
                    building.PrepareBuildingToSpawnNextWave(waveData);
                }
            }
        }
        
        public void OnMissionWavePartSpawned(WavePart wave)
        {
            TryPreparingTimerToNextWave();
        }
    }
}
