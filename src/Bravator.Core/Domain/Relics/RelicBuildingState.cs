/*
 * Lifecycle states of a relic building; RelicSlot counts only Activated as active.
 */
namespace Bravator.Core.Domain.Relics
{
    public enum RelicBuildingState
    {
        Activated,
        Disactivated,
        Looted,
        Pillaged,
        Dug,
        Destroyed
    }
}
