/*
 * Building type codes; None is zero, the enum's default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum BuildingType
    {
        None,
        Castle,
        MainTower,
        Tower,
        Road,
        Fence,
        Soil,
        Temple,
        HeadQuarters
    }
}
