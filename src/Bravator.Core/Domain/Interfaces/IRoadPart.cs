/*
 * Tile building that belongs to a road structure.
 */
namespace Bravator.Core.Domain.Interfaces
{
    public interface IRoadPart : ITileBuilding
    {
        Road Structure { get; }
    }
}
