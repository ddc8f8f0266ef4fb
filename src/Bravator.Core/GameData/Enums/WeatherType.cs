/*
 * Two weather kinds, valued zero and one; None is zero.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum WeatherType
    {
        None,
        Rain
    }
}
