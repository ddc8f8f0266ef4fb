/*
 * Entity type codes; Unit is zero and thus the enum's default.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum EntityType
    {
        Unit,
        Building,
        Castle,
        CastleBuilding,
        Road,
        Fence,
        Camp,
        Circle,
        CirclePlatform
    }
}
