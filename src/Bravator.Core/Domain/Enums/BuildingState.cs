/*
 * Names building states; Alive shares Normal's value and Draft shares Default's, so each pair
 * compares equal.
 */
namespace Bravator.Core.Domain.Enums
{
    public enum BuildingState
    {
        Unknown,
        Normal,
        Alive = Normal,
        Active,
        Build,
        Demo,
        InConstruction,
        Destroyed,
        Restoring,
        Default,
        Draft = Default,
        COMPLETED,
        DESTROYED
    }
}
