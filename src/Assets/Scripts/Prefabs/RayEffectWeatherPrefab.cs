/*
 * Runs a weather effect that scatters light rays over the map's inner tiles. InitInner reads the
 * limits from the weather settings, creates part of the maximum count at once, and registers for
 * night-start and location-unfogged messages. Update ticks every ray and, during the day, spawns
 * new rays on a game-speed timer up to the cap. Rays live in _rayEffects whether or not they can
 * be seen. A view is made only for a ray whose tile is unfogged, either at spawn or when the tile
 * is later unfogged. The view is deactivated by tile when the ray's fade ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Extensions;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.Helpers;
using SceneMain.Containers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs {
    public class RayEffectWeatherPrefab : BaseWeatherPrefab, IMissionEventConsumer<NightStartedEventArgs>, IConsumer<LocationUnfoggedEventArgs> {
        /// <summary>
        /// Range of the square zone around each live ray where new rays may not be placed.
        /// </summary>
        private const int SquareRangeOfUnavailableZoneAroundRayTile = 1;

        [SerializeField]
        private RayEffectPrefab _rayEffectPrefab;

        private ObjectContainerWithId<Point, RayEffectPrefab> _rayEffectPrefabsContainer;

        private float _timeTillSpawnRay;

        private int _timeBetweenRaySpawnMin;
        private int _timeBetweenRaySpawnMax;
        private int _maxRays;
        private int _rayLifetime;
        private int _rayFadeTime;
        private int _rayScaleMin;
        private int _rayScaleMax;
        private float _highestRayAlpha;

        private HashSet<Point> _allMapLocations;
        private HashSet<WeatherRayEffect> _rayEffects;

        private void Awake() {
            _rayEffects = new HashSet<WeatherRayEffect>();
            _rayEffectPrefabsContainer = new ObjectContainerWithId<Point, RayEffectPrefab>(transform);
        }

        public override void InitInner(Weather weather) {
            // The integer settings use int.Parse, which throws on non-numeric text;
            // HighestRayAlpha uses the invariant culture, so '.' is read as the decimal point
            // under any locale.
            _maxRays = int.Parse(weather.Settings["MaxRays"]);
            _rayLifetime = int.Parse(weather.Settings["RayLifetime"]);
            _rayFadeTime = int.Parse(weather.Settings["RayFadeTime"]);
            _timeBetweenRaySpawnMin = int.Parse(weather.Settings["TimeBetweenRaySpawnMin"]);
            _timeBetweenRaySpawnMax = int.Parse(weather.Settings["TimeBetweenRaySpawnMax"]);
            _rayScaleMin = int.Parse(weather.Settings["RayScaleMin"]);
            _rayScaleMax = int.Parse(weather.Settings["RayScaleMax"]);
            _highestRayAlpha = float.Parse(weather.Settings["HighestRayAlpha"], System.Globalization.CultureInfo.InvariantCulture);
            
            MapModel map = Core.MissionEnvironment.MissionDataManager.Mission.Map;
            _allMapLocations = map.GetTilePointsInside();
            int initialSpawnRayPercent = int.Parse(weather.Settings["InitialSpawnRayPercent"]);
            // The count rounds up: MaxRays 10 at 25 percent gives 10 × 0.25 = 2.5, which becomes 3
            // rays, each created with initAtRandomLifetime set.
            int initialSpawnRaysCount = (int)Math.Ceiling(_maxRays * (initialSpawnRayPercent / 100.0f));
            for (int i = 0; i < initialSpawnRaysCount; i++) {
                CreateRayEffect(true);
            }
            ResetTimeTillCreateRay();
            
            Core.MissionEnvironment.MissionMessenger.Register<NightStartedEventArgs>(MissionEvent.NightStarted, this);
            
            Core.MissionEnvironment.MissionMessenger.LocationUnfoggedEventHandler.Register(this);
        }

        private void Update() {
            if (!IsActive || !Core.MissionEnvironment.IsActive) {
                return;
            }

            // Iterates over a copy, so OnRayEffectFadeEnded can remove rays from _rayEffects
            // during the loop without breaking it.
            foreach (WeatherRayEffect rayEffect in _rayEffects.ToArray()) {
                rayEffect.OnUpdate(Time.deltaTime * MainController.Instance.GameSpeed);
            }
            
            // At night no ray spawns and the spawn timer is paused.
            if (!Core.MissionEnvironment.DayNightService.IsNight) {
                // While the cap is reached the timer stays below zero, so a ray spawns on the
                // first frame a slot frees up. The timer is reset even when CreateRayEffect finds
                // no free tile.
                if (_timeTillSpawnRay < 0) {
                    if (_rayEffects.Count < _maxRays) {
                        CreateRayEffect();
                        ResetTimeTillCreateRay();
                    }
                } else {
                    float deltaTime = Time.deltaTime * MainController.Instance.GameSpeed;
                    _timeTillSpawnRay -= deltaTime;
                }
            }
        }

        /// <summary>
        /// Starts the fade of every live ray when night begins; each ray leaves the set only when
        /// its fade ends.
        /// </summary>
        public void Consume(NightStartedEventArgs eventArgs) {
            foreach (WeatherRayEffect rayEffect in _rayEffects) {
                rayEffect.ForceFadeOut();
            }
        }

        private void ResetTimeTillCreateRay() {
            _timeTillSpawnRay = RandomHelper.TrueRnd.Next(_timeBetweenRaySpawnMin, _timeBetweenRaySpawnMax);
        }

        private void CreateRayEffect(bool initAtRandomLifetime = false) {
            // Starts from every inner tile and removes the zone around each live ray, which keeps
            // rays apart; when no tile is left, no ray is made.
            HashSet<Point> availableLocations = new(_allMapLocations);
            foreach (WeatherRayEffect rayEffect in _rayEffects) {
                HashSet<Point> unavailableZone = rayEffect.Location.GetSquareRangeHashSet(SquareRangeOfUnavailableZoneAroundRayTile, false);
                availableLocations.ExceptWith(unavailableZone);
            }

            if (availableLocations.Count > 0) {
                Point location = availableLocations.GetRandomElement(RandomHelper.TrueRnd);
                // Scale settings are percentages, so a draw of 150 gives a scale of 1.5.
                float scale = RandomHelper.TrueRnd.Next(_rayScaleMin, _rayScaleMax) / 100.0f;
                WeatherRayEffect rayEffect = new(location, scale, _rayLifetime, _rayFadeTime, _highestRayAlpha, initAtRandomLifetime);
                _rayEffects.Add(rayEffect);
                rayEffect.OnFadeEnded += OnRayEffectFadeEnded;

                // A ray on a fogged tile exists only in the domain set until
                // Consume(LocationUnfoggedEventArgs) makes its view.
                if (Core.MissionEnvironment.FogService.UnfoggedLocations.Contains(location)) {
                    CreateRayEffectPrefab(rayEffect, location);
                }
            }
        }

        private void OnRayEffectFadeEnded(object sender, EventArgs e) {
            WeatherRayEffect rayEffect = (WeatherRayEffect)sender;
            _rayEffects.Remove(rayEffect);
            // Uses the Try form because a ray that never left the fog has no view to deactivate.
            _rayEffectPrefabsContainer.TryDeactivateItem(rayEffect.Location);
            rayEffect.OnFadeEnded -= OnRayEffectFadeEnded;
        }

        public void Consume(LocationUnfoggedEventArgs eventArgs) {
            Point location = eventArgs.Location;
            foreach (WeatherRayEffect rayEffect in _rayEffects) {
                if (rayEffect.Location == location) {
                    CreateRayEffectPrefab(rayEffect, location);
                }
            }
        }

        private void CreateRayEffectPrefab(WeatherRayEffect rayEffect, Point location) {
            if (_rayEffectPrefabsContainer.TryActivateItem(location, 
                    () => Instantiate(_rayEffectPrefab), out RayEffectPrefab rayEffectPrefab, transform)) {
                rayEffectPrefab.Init(rayEffect);
            }
        }
    } // RayEffectWeatherPrefab
}
