/*
 * Keeps a grid of cost cells centred on the origin, in cell units, covering the given tile
 * locations plus a margin. A tile point is scaled by CellsPerTileSide and shifted by MaxX and MaxY
 * to index the array. A cost of byte.MaxValue marks a cell as blocked for IsPassable and flow
 * fields.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Pathfinding
{
    public class CostField
    {
        /// <summary>
        /// Number of extra tiles added on each side beyond the farthest location.
        /// </summary>
        private const int Margin = 3;

        public CostField(IEnumerable<Point> locations)
        {
            var maxX = 0;
            var maxY = 0;
            foreach (var location in locations)
            {
                // Taking absolute values keeps the grid symmetric, so the farthest location on
                // either side sets the extent. With no locations both stay 0, and only the margin
                // remains.
                maxX = System.Math.Max(maxX, System.Math.Abs(location.X));
                maxY = System.Math.Max(maxY, System.Math.Abs(location.Y));
            }

            // Example: a farthest |X| of 4 gives MaxX = 7 * CellsPerTileSide. The array spans 2 *
            // MaxX + 1 cells, so indices -MaxX through MaxX fit after the shift.
            MaxX = (maxX + Margin) * Cell.CellsPerTileSide;
            MaxY = (maxY + Margin) * Cell.CellsPerTileSide;
            Costs = new CostCell[MaxX * 2 + 1, MaxY * 2 + 1];
            for (var x = 0; x < Costs.GetLength(0); x++)
            {
                for (var y = 0; y < Costs.GetLength(1); y++)
                {
                    Costs[x, y] = new CostCell();
                }
            }
        }

        public int MaxX { get; }
        public int MaxY { get; }
        public CostCell[,] Costs { get; }

        public bool Contains(Point location)
        {
            return System.Math.Abs(location.X * Cell.CellsPerTileSide) <= MaxX && System.Math.Abs(location.Y * Cell.CellsPerTileSide) <= MaxY;
        }

        public bool IsPassable(Point location)
        {
            return Contains(location) && GetCost(location) < byte.MaxValue;
        }

        /// <summary>
        /// There is no bounds check. Callers must test Contains first, as IsPassable does, or an
        /// out-of-range point throws an index exception.
        /// </summary>
        public byte GetCost(Point location)
        {
            return Costs[location.X * Cell.CellsPerTileSide + MaxX, location.Y * Cell.CellsPerTileSide + MaxY].ApproachingBravatorCost;
        }

        public void SetBlocked(Point location, bool blocked)
        {
            if (!Contains(location))
            {
                return;
            }

            var cx = location.X * Cell.CellsPerTileSide + MaxX;
            var cy = location.Y * Cell.CellsPerTileSide + MaxY;
            // Sets a square of side 2 * half + 1 cells centred on the tile, clamped to the array
            // edges. Here half is CellsPerTileSide / 2 rounded down.
            var half = Cell.CellsPerTileSide / 2;
            for (var x = System.Math.Max(0, cx - half); x <= System.Math.Min(Costs.GetLength(0) - 1, cx + half); x++)
            {
                for (var y = System.Math.Max(0, cy - half); y <= System.Math.Min(Costs.GetLength(1) - 1, cy + half); y++)
                {
                    // Unblocking resets the cost to 1, not to any earlier value.
                    Costs[x, y].ApproachingBravatorCost = blocked ? byte.MaxValue : (byte)1;
                }
            }
        }
    }
}
