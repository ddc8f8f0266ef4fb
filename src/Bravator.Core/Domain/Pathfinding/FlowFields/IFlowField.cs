/*
 * Exposes a flow field's grid extent, target tile, per-cell direction and next-tile lookup.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Pathfinding.FlowFields
{
    public interface IFlowField
    {
        int MaxX { get; }
        int MaxY { get; }
        Point Target { get; }
        FlowFieldDirection GetMapVector(Cell cell);
        bool TryGetNextLocation(Point location, out Point next);
    }
}
