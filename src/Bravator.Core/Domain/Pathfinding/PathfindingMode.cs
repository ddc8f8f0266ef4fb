/*
 * Chooses whether flow fields count steps or add each entered tile's cost.
 */
namespace Bravator.Core.Domain.Pathfinding
{
    public enum PathfindingMode
    {
        Simple,
        Full
    }
}
