/*
 * Weather effect that scatters decoration effects over free map cells when the weather starts,
 * then removes an effect whenever a tile is added on its cell. InitInner reads the settings,
 * spawns effects over the whole map and registers for TileAdded events; OnDestroy unregisters.
 * Effects come from a pooled container and are tracked by map point so they can be found again.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Helpers;
using SceneMain.Containers;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class TileEffectWeatherPrefab : BaseWeatherPrefab, IConsumer<TileAddedEventArgs, MissionEvent>
    {
        [SerializeField] private TileEffectPrefab _tileEffectPrefab;

        private int _effectAppearPercent;
        private int _rotateMinAngle;
        private int _rotateMaxAngle;

        private ObjectContainer<TileEffectPrefab> _weatherTileEffectPrefabContainer;
        /// <summary>
        /// Keyed by map point so Consume can find the effect under a newly added tile.
        /// </summary>
        private Dictionary<Point, TileEffectPrefab> _tileEffects;

        public void Awake()
        {
            _weatherTileEffectPrefabContainer = new ObjectContainer<TileEffectPrefab>(transform);
            _tileEffects = new Dictionary<Point, TileEffectPrefab>();
        }

        public override void InitInner(Weather weather)
        {
            // AppearPercent is compared with Next(100), which returns 0 to 99: 25 gives a
            // one-in-four chance, 0 never spawns and 100 or more always spawns.
            _effectAppearPercent = int.Parse(weather.Settings["AppearPercent"]);
            _rotateMinAngle = int.Parse(weather.Settings["RotateMinAngle"]);
            _rotateMaxAngle = int.Parse(weather.Settings["RotateMaxAngle"]);

            SpawnTileEffects();

            // Registered after spawning, so tiles added later clear the effects under them.
            Core.MissionEnvironment.MissionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
        }

        private void SpawnTileEffects()
        {
            var unavailableLocations = GetUnavailableLocations();
            var xLength = Core.MissionEnvironment.MissionDataManager.Mission.Map.XLength;
            var yLength = Core.MissionEnvironment.MissionDataManager.Mission.Map.YLength;
            // Coordinates run from -xLength to xLength: an xLength of 3 gives a width of 7 and x
            // from -3 to 3.
            var mapWidth = xLength * 2 + 1;
            var mapHeight = yLength * 2 + 1;

            for (int x = 0; x < mapWidth; x++)
            {
                for (int y = 0; y < mapHeight; y++)
                {
                    var point = new Point(x - xLength, y - yLength);

                    if (unavailableLocations.Contains(point))
                        continue;

                    if (RandomHelper.TrueRnd.Next(100) < _effectAppearPercent)
                    {
                        CreatePrefab(point);
                    }
                }
            }
        }

        private void CreatePrefab(Point point)
        {
            var prefab = _weatherTileEffectPrefabContainer.ActivateItem(() =>
                Instantiate(_tileEffectPrefab, point.ConvertToMapPoint(), Quaternion.identity), transform);
            prefab.Init(_rotateMinAngle, _rotateMaxAngle);
            // Add throws on a duplicate point, and each point is visited only once per spawn pass.
            _tileEffects.Add(point, prefab);
        }

        private static HashSet<Point> GetUnavailableLocations()
        {
            var mission = Core.MissionEnvironment.MissionDataManager;
            var soilService = Core.MissionEnvironment.SoilService;
            // Cells that already hold tiles start out blocked, and the centres of soils with
            // obstacles are added below.
            var unavailableLocations = new HashSet<Point>(mission.Tiles.Keys);
            var obstaclesSoils = soilService.Soils.Where(x => x.HasObstacles);
            
            foreach (var soil in obstaclesSoils)
            {
                unavailableLocations.UnionWith(soil.Centers);
            }
            
            // Dead locations are removed last, so they can hold an effect even when a tile or an
            // obstacle soil covers them.
            unavailableLocations.ExceptWith(soilService.DeadLocations);

            return unavailableLocations;
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            var tileLocation = eventArgs.Tile.Location;
            // Cells without an effect are ignored.
            if (_tileEffects.TryGetValue(tileLocation, out var tileEffectPrefab))
            {
                _weatherTileEffectPrefabContainer.DeactivateItem(tileEffectPrefab);
                _tileEffects.Remove(tileLocation);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Unregistering is skipped when the mission messenger no longer exists.
            if (Core.MissionEnvironment.MissionMessenger != null)
            {
                Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.TileAdded, this);
            }
        }
    }
}
