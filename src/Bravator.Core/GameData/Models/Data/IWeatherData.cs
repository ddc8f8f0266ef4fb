/*
 * Read-only view of weather data, exposing display texts, an image, an integer per element code
 * and mission perk codes.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models.Data
{
    public interface IWeatherData
    {
        string TitleTranslation { get; }
        string DescriptionTranslation { get; }
        string Image { get; }
        Dictionary<ElementCode, int> Elements { get; }
        string[] MissionPerkCodes { get; }
    }
}
