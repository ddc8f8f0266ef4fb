/*
 * Turns weather data into the title, description and image shown for it. If the weather has
 * mission perks, the first perk supplies all three; otherwise the weather's own translations and
 * image are used. Element empowerment text is added when the element helper produces any.
 */
using System;
using System.Text;
using static Core.MissionEnvironment;
using Bravator.Core.Common.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.Models.Data;
using Bravator.Core.LocalizationData;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.Helpers
{
    public static class WeatherViewHelper
    {
        public struct WeatherInfo
        {
            public string Title { get; }
            public string Description { get; }
            public string Image { get; }
            
            public WeatherInfo(string title, string description, string image)
            {
                Title = title;
                Description = description;
                Image = image;
            }
        }
        
        public static WeatherInfo GetWeatherInfo(IWeatherData weatherData)
        {
            string title;
            StringBuilder stringBuilder = new StringBuilder();
            string image;
            
            // Only the first perk code is shown; any further codes are ignored.
            if (!weatherData.MissionPerkCodes.IsNullOrEmpty())
            {
                PerkModel perk = GameDataManager.Instance.Perks.GetItem(weatherData.MissionPerkCodes[0]);
                
                title = LocalizationDataManager.Translate(perk.TitleTranslation);
                stringBuilder.AppendLine(PerkViewHelper.GetPerkFormattedDescription(perk));
                image = perk.Image;
            }
            else
            {
                title = LocalizationDataManager.Translate(weatherData.TitleTranslation);
                stringBuilder.AppendLine(LocalizationDataManager.Translate(weatherData.DescriptionTranslation));
                image = weatherData.Image;
            }
            
            if (ElementInfoHelper.TryGetFormattedElementsToEmpower(weatherData.Elements, out string elements))
                stringBuilder.AppendLine(elements);

            // TrimEnd removes the newline left by the last AppendLine.
            return new WeatherInfo(title, stringBuilder.ToString().TrimEnd(), image);
        }
    }

}
