/*
 * Five weather intensities ordered weakest to strongest, valued zero to four.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum WeatherIntensity
    {
        VeryWeak,
        Weak,
        Normal,
        Strong,
        Storm
    }
}
