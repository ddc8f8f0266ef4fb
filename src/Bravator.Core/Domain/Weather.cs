/*
 * Weather data read from a mission: type, intensity and settings. The translation keys and the
 * image name are all derived from one lowercase code.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.Models.Data;

namespace Bravator.Core.Domain
{
    public class Weather : IWeatherData
    {
        public Weather(MissionModel mission)
        {
            Type = mission.WeatherType;
            Intensity = mission.WeatherIntensity;
            // A null settings map becomes an empty one, so the SoundEventId lookup never runs on
            // null.
            Settings = mission.WeatherSettings ?? new Dictionary<string, string>();
            Code = $"weather_{Type.ToString().ToLowerInvariant()}_{Intensity.ToString().ToLowerInvariant()}";
        }

        public string Code { get; }
        public WeatherType Type { get; }
        public WeatherIntensity Intensity { get; }
        public Dictionary<string, string> Settings { get; }
        /// <summary>
        /// Returns Guid.Empty when the SoundEventId setting is missing or does not parse as a Guid.
        /// </summary>
        public Guid SoundEventId => Settings.TryGetValue("SoundEventId", out var id) && Guid.TryParse(id, out var guid) ? guid : Guid.Empty;
        public string TitleTranslation => Code + "_title";
        public string DescriptionTranslation => Code + "_description";
        public string Image => Code;
        public Dictionary<ElementCode, int> Elements { get; } = new Dictionary<ElementCode, int>();
        public string[] MissionPerkCodes { get; } = new string[0];
    }
}
