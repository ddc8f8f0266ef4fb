/*
 * Shows indicators at upcoming wave-part locations that are still under fog, at most one per map
 * point. Creation passes run on mission init, when a wave is added and when a wave part spawns.
 * Each pass, and each tile-added event, first drops points queued through MarkIndicatorToDelete
 * and deactivates indicators whose point is no longer fogged. Subscriptions are taken in
 * OnMissionInit and released in OnDisable.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;
using SceneMain.Components;
using UnityEngine;
using Utils;

namespace SceneMain
{
    public class NearWavePartSpawnPlaceController:
        MissionMonoBehaviour, IOnMissionInitConsumer, IOnMissionWavePartSpawnedConsumer,
        IConsumer<TileAddedEventArgs, MissionEvent>
    {
        public NearWavePartSpawnPlace WaveIndicatorItem;

        private readonly Dictionary<Point, NearWavePartSpawnPlace> _items
            = new Dictionary<Point, NearWavePartSpawnPlace>();
        
        /// <summary>
        /// Removal is deferred: callers queue points here, and UpdateIndicators drops them from
        /// _items on its next pass.
        /// </summary>
        private readonly List<Point> _keysForDelete = new List<Point>();

        /// <summary>
        /// Assigned in OnMissionInit after the first creation pass, so it is null until then.
        /// </summary>
        public static NearWavePartSpawnPlaceController Instance;

        public void OnMissionInit()
        {
            TryCreatePlaces();
            Instance = this;
            Core.MissionEnvironment.MissionMessenger.OnWaveAdded += OnWaveAdded;
            Core.MissionEnvironment
                .MissionMessenger
                .Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
        }

        public void OnDisable()
        {
            if (Core.MissionEnvironment.IsActive)
            {
                Core.MissionEnvironment.MissionMessenger.OnWaveAdded -= OnWaveAdded;
                Core.MissionEnvironment
                    .MissionMessenger
                    .Remove(MissionEvent.TileAdded, this);
            }
        }

        private void OnWaveAdded(Wave wave)
        {
            TryCreatePlaces();
        }

        public void OnMissionWavePartSpawned(WavePart wave)
        {
            TryCreatePlaces();
        }

        public void MarkIndicatorToDelete(Point location)
        {
            _keysForDelete.Add(location);
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            UpdateIndicators();
        }

        private void UpdateIndicators()
        {
            foreach (var point in _keysForDelete)
            {
                // Only the dictionary entry is removed here; afterwards a later pass may create a
                // new indicator at that point if it is fogged and a wave part is near.
                _items.Remove(point);
            }

            _keysForDelete.Clear();

            // Deactivated indicators stay in _items, so they are deactivated again on every pass
            // and block a new indicator at that point until it is marked for deletion.
            foreach (var item in _items)
            {
                if (Core.MissionEnvironment.FogService.PointIsFog(item.Key)) continue;

                item.Value.Deactivate();
            }
        }

        private void TryCreatePlaces()
        {
            UpdateIndicators();
            
            var nearWaveParts = Core.MissionEnvironment.WaveService.GetNearWaveParts();
            // A null result from the wave service skips creation, but the indicator update above
            // has already run.
            if (nearWaveParts == null) return;

            foreach (var nearWavePart in nearWaveParts)
            {
                // Skips parts on tiles without fog and points that already have an entry; a fogged
                // point with no entry gets one, and the same point is skipped on every later pass.
                if (!Core.MissionEnvironment.FogService.PointIsFog(nearWavePart.Location) ||
                    _items.ContainsKey(nearWavePart.Location)) continue;

                CreateNearWavePartSpawnPlace(nearWavePart);
            }
        }

        private void CreateNearWavePartSpawnPlace(WavePart wavePart)
        {
            var item = Instantiate(WaveIndicatorItem, transform);
            // Parented to this controller, then moved to the world position converted from the map
            // point.
            item.transform.position = Map2DHelper.ConvertToMapPoint(wavePart.Location);
            item.Init(wavePart);
            _items.Add(wavePart.Location, item);
        }
    }
}
