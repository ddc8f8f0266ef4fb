/*
 * Draws fog effects on soil border cells next to revealed ground, as a weather effect. InitInner
 * reads the transparency range from the weather settings and caches the soil border cells. It then
 * puts fog on border cells around every unfogged location and subscribes to unfog and tile-added
 * events. Each unfog event adds fog around the new location, and each added tile deactivates fog
 * around it. Fog objects are pooled per Point in a container built in Awake, so Awake has to run
 * before InitInner.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class FogEffectWeatherPrefab : BaseWeatherPrefab,
        IConsumer<LocationUnfoggedEventArgs>,
        IConsumer<TileAddedEventArgs, MissionEvent>
    {
        [SerializeField] private FogEffectPrefab _fogEffectPrefab;
        /// <summary>
        /// Pool keyed by map cell, so a cell has at most one fog effect object.
        /// </summary>
        private ObjectContainerWithId<Point, FogEffectPrefab> _fogEffectPrefabsContainer;
        private HashSet<Point> _soilBordersLocations;
        private int _minTransparencyPercent;
        private int _maxTransparencyPercent;

        private void Awake()
        {
            _fogEffectPrefabsContainer = new ObjectContainerWithId<Point, FogEffectPrefab>(transform);
        }

        public override void InitInner(Weather weather)
        {
            // Both keys must exist and parse as integers; otherwise the lookup or int.Parse
            // throws, and no fog is created and no events are registered.
            _minTransparencyPercent = int.Parse(weather.Settings["MinTransparencyPercent"]);
            _maxTransparencyPercent = int.Parse(weather.Settings["MaxTransparencyPercent"]);
            // Assigned only here, so fog can only ever appear on the border cells known at
            // initialization.
            _soilBordersLocations = new HashSet<Point>(Core.MissionEnvironment.SoilService.GetAllBorderLocations(true));
            CreateInitialFogPrefabs();
            Core.MissionEnvironment.MissionMessenger.LocationUnfoggedEventHandler.Register(this);
            Core.MissionEnvironment.MissionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
        }

        private void CreateInitialFogPrefabs()
        {
            // Starts from the unfogged cells themselves and adds each one's square range of radius
            // 1; the set drops duplicates where neighbourhoods overlap.
            HashSet<Point> locationsToCreateFog = new HashSet<Point>(Core.MissionEnvironment.FogService.UnfoggedLocations);
            foreach (var location in Core.MissionEnvironment.FogService.UnfoggedLocations)
            {
                locationsToCreateFog.UnionWith(location.GetSquareRangeHashSet(1));
            }

            foreach (Point location in locationsToCreateFog)
            {
                TryCreateFogEffectPrefab(location);
            }
        }

        public void Consume(LocationUnfoggedEventArgs eventArgs)
        {
            // Later reveals use the circle range of radius 1 rather than the square range used at
            // start; cells that are not soil borders are skipped in TryCreateFogEffectPrefab.
            foreach (Point point in eventArgs.Location.GetCircleRange(1))
            {
                TryCreateFogEffectPrefab(point);
            }
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            // A newly added tile clears pooled fog on its own cell and on its circle range of
            // radius 1.
            foreach (Point point in eventArgs.Tile.Location.GetCircleRange(1))
            {
                _fogEffectPrefabsContainer.TryDeactivateItem(point);
            }
        }

        private void TryCreateFogEffectPrefab(Point location)
        {
            // Fog is only ever placed on cached soil border cells.
            if (!_soilBordersLocations.Contains(location))
            {
                return;
            }

            // TryActivateItem gets a factory for new instances and the parent transform; Init runs
            // only when it returns true, which positions the effect at the cell and spawns a fresh
            // set of clouds.
            if (_fogEffectPrefabsContainer.TryActivateItem(location,
                    () => Instantiate(_fogEffectPrefab),
                    out FogEffectPrefab result,
                    transform))
            {
                result.Init(location, _minTransparencyPercent, _maxTransparencyPercent);
            }
        }
    }
}
