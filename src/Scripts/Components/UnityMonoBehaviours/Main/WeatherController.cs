/*
 * At start, reads the mission's weather and initialises each weather prefab in Weathers whose type
 * matches it. It also turns on the thunder during a rainstorm.
 */
using System.Collections.Generic;
using Bravator.Core.Domain;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs;
using UnityEngine;

namespace SceneMain
{
    public class WeatherController : MonoBehaviour
    {
        public Thunder Thunder;

        public void Start()
        {
            Weather weather = Core.MissionEnvironment.MissionDataManager.Mission.Weather;
            // Every matching prefab is initialised, so several prefabs of one type all run; if
            // none match, no weather effect is set up.
            foreach (BaseWeatherPrefab baseWeatherPrefab in Weathers)
            {
                if (baseWeatherPrefab.WeatherType == weather.Type)
                {
                    baseWeatherPrefab.Init(weather);
                }
            }
            // Thunder needs both the Rain type and Storm intensity; lighter rain has none.
            if (weather.Type == WeatherType.Rain && weather.Intensity == WeatherIntensity.Storm)
            {
                Thunder.TurnOn();
            }
        }
        public List<BaseWeatherPrefab> Weathers = new List<BaseWeatherPrefab>();
    }
}
