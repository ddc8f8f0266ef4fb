/*
 * Starts a weather particle effect for a mission. It sets the emission rate from the weather
 * intensity, can randomly rotate the effect, stretches its shape over the mission map unless that
 * is turned off, and then plays it.
 */
using static Core.MissionEnvironment;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class WeatherPrefab : BaseWeatherPrefab
    {
        /// <summary>
        /// Bounds in degrees for the random Z rotation, giving a tilt of up to 20 degrees either
        /// side of 180.
        /// </summary>
        private const float MinRotationAngle = 160f;
        private const float MaxRotationAngle = 200f;

        /// <summary>
        /// MaxEmission is divided by these to get weaker rates. For example, MaxEmission 120 gives
        /// 75 for VeryWeak, about 85.7 for Weak and 100 for Normal.
        /// </summary>
        private const float EmissionDividerVeryWeak = 1.6f;
        private const float EmissionDividerWeak = 1.4f;
        private const float EmissionDividerNormal = 1.2f;

        [SerializeField] private bool _ignoreChangeSize;
        public ParticleSystem ParticleSystem;
        public float MaxEmission;
        public bool Rotatable;
        
        public override void InitInner(Weather weather)
        {
            UpdateEmissionRateOverTime(weather.Intensity);

            if (Rotatable)
            {
                // Only the Z angle is set, to a random value between 160 and 200.
                ParticleSystem.transform.eulerAngles = new Vector3(0, 0, Random.Range(MinRotationAngle, MaxRotationAngle));
            }

            UpdateParticleSystemShapeScale();
            ParticleSystem.Play();
        }

        private void UpdateEmissionRateOverTime(WeatherIntensity intensity)
        {
            var emission = ParticleSystem.emission;
            // Strong uses MaxEmission unchanged; an intensity not listed here leaves the rate set
            // on the prefab.
            switch (intensity)
            {
                case WeatherIntensity.VeryWeak:
                    emission.rateOverTime = MaxEmission / EmissionDividerVeryWeak;
                    break;
                case WeatherIntensity.Weak:
                    emission.rateOverTime = MaxEmission / EmissionDividerWeak;
                    break;
                case WeatherIntensity.Normal:
                    emission.rateOverTime = MaxEmission / EmissionDividerNormal;
                    break;
                case WeatherIntensity.Strong:
                    emission.rateOverTime = MaxEmission;
                    break;
            }
        }

        /// <summary>
        /// The shape scale is twice the map's length on each axis, for example 16 by 12 for an 8 by
        /// 6 map, with depth 1.
        /// </summary>
        private void UpdateParticleSystemShapeScale()
        {
            if (_ignoreChangeSize)
            {
                return;
            }
            
            var map = MissionDataManager.Mission.Map;
            var size = new Vector3(map.XLength * 2, map.YLength * 2, 1);
            var particleSystemShape = ParticleSystem.shape;
            particleSystemShape.scale = size;
        }
    }
}
