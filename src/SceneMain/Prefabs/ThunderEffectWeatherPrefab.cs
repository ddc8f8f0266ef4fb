/*
 * Weather effect that spawns lightning strikes on random unfogged tiles at random intervals, as
 * long as both the weather and the mission are active. The intervals run faster at higher game
 * speed. Strikes come from a pooled container and are tracked by location, and each strike's
 * OnUsed returns it to the pool and frees its location. InitInner must have read the weather
 * settings before Update starts spawning.
 */
using System.Collections.Generic;
using System.Globalization;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Helpers;
using SceneMain.Containers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class ThunderEffectWeatherPrefab : BaseWeatherPrefab
    {
        /// <summary>
        /// Passed to GetSquareRangeHashSet to keep new strikes out of the area around each active
        /// strike.
        /// </summary>
        private const int SquareRangeOfUnavailableZoneAroundThunderTile = 1;
        
        [SerializeField]
        private ThunderEffectPrefab _thunderEffectPrefab;
        private ObjectContainer<ThunderEffectPrefab> _thunderEffectPrefabsContainer;
        private Dictionary<Point, ThunderEffectPrefab> _activeThunderEffectPrefabs;
        /// <summary>
        /// Starts at zero, so the first active frame only counts down and the first strike comes
        /// once the value drops below zero.
        /// </summary>
        private float _timeTillSpawnThunder;
        private int _timeBetweenThunderSpawnMin;
        private int _timeBetweenThunderSpawnMax;
        private int _thunderScaleMin;
        private int _thunderScaleMax;
        private float _thunderAlpha;

        private void Awake()
        {
            _thunderEffectPrefabsContainer = new ObjectContainer<ThunderEffectPrefab>(transform);
            _activeThunderEffectPrefabs = new Dictionary<Point, ThunderEffectPrefab>();
        }

        private void Update()
        {
            if (!IsActive || !Core.MissionEnvironment.IsActive)
                return;
            
            if (_timeTillSpawnThunder < 0f)
            {
                CreateThunderEffectPrefab();
                ResetTimeTillCreateRay();
            }
            else
            {
                // Game speed scales the countdown, so at speed 2 the wait runs out twice as fast.
                var deltaTime = Time.deltaTime * MainController.Instance.GameSpeed;
                _timeTillSpawnThunder -= deltaTime;
            }
        }

        public override void InitInner(Weather weather)
        {
            // Each settings key must be present and hold an integer, or parsing throws.
            _timeBetweenThunderSpawnMin = int.Parse(weather.Settings["TimeBetweenThunderSpawnMin"]);
            _timeBetweenThunderSpawnMax = int.Parse(weather.Settings["TimeBetweenThunderSpawnMax"]);
            _thunderScaleMin = int.Parse(weather.Settings["ThunderScaleMin"]);
            _thunderScaleMax = int.Parse(weather.Settings["ThunderScaleMax"]);
            // Invariant culture makes the decimal point parse the same way under any system
            // locale.
            _thunderAlpha = 
                float.Parse(weather.Settings["ThunderAlpha"], CultureInfo.InvariantCulture);
        }
        
        private void CreateThunderEffectPrefab()
        {
            // Copies the unfogged locations, so removing candidates does not change the fog
            // service's collection.
            var points = new HashSet<Point>(Core.MissionEnvironment.FogService.UnfoggedLocations);

            foreach (var point in _activeThunderEffectPrefabs)
            {
                var pointsToClear
                    = point.Key.GetSquareRangeHashSet(SquareRangeOfUnavailableZoneAroundThunderTile);
                points.ExceptWith(pointsToClear);
            }
            
            // If every unfogged point is blocked, nothing spawns this time, but the timer is reset
            // anyway.
            if (points.Count > 0)
            {
                var location = points.GetRandomElement(RandomHelper.TrueRnd);
                var thunderEffectPrefab = _thunderEffectPrefabsContainer.ActivateItem(() => Instantiate(_thunderEffectPrefab),transform);
                // The settings are percentages: min 50 and max 150 give scales from 0.50 to 1.49,
                // because Next excludes the maximum.
                var scale = RandomHelper.TrueRnd.Next(_thunderScaleMin, _thunderScaleMax) / 100f;
                thunderEffectPrefab.Init(location, scale, _thunderAlpha);
                // Add throws on a location that is already present, so active locations have to
                // stay out of the candidates.
                _activeThunderEffectPrefabs.Add(location, thunderEffectPrefab);
                thunderEffectPrefab.OnUsed += OnThunderEffectUsed;
            }
            
        }

        private void OnThunderEffectUsed(object sender, System.EventArgs e)
        {
            var thunderEffectPrefab = (ThunderEffectPrefab)sender;
            _thunderEffectPrefabsContainer.DeactivateItem(thunderEffectPrefab);
            // Uses the Location stored by Init to drop the entry.
            _activeThunderEffectPrefabs.Remove(thunderEffectPrefab.Location);
        }

        private void ResetTimeTillCreateRay()
        {
            // Next excludes the maximum, so min 2 and max 5 give 2, 3 or 4.
            _timeTillSpawnThunder = RandomHelper.TrueRnd.Next(_timeBetweenThunderSpawnMin, _timeBetweenThunderSpawnMax);
        }
    }
}
