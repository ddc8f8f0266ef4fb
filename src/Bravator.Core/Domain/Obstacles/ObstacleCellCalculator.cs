/*
 * Turns an obstacle's cell offsets into absolute cells around a tile location, rotating each
 * offset by quarter turns. A null offset list gives an empty array.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Obstacles
{
    public static class ObstacleCellCalculator
    {
        public static Cell[] GetStructurePartCells(Point location, Rotation rotation, int cellCount, List<Cell> cells)
        {
            if (cells == null)
            {
                return new Cell[0];
            }
            // The tile location is scaled to cell coordinates by CellsPerTileSide, giving the
            // centre that the rotated offsets are added to.
            var centerX = location.X * Cell.CellsPerTileSide;
            var centerY = location.Y * Cell.CellsPerTileSide;
            var result = new Cell[cells.Count];
            for (var i = 0; i < cells.Count; i++)
            {
                var x = cells[i].X;
                var y = cells[i].Y;
                // Each step maps (x, y) to (y, -x). For example, offset (1, 0) becomes (0, -1)
                // with rotation value 1 and (-1, 0) with value 2. A value of 0 or less leaves the
                // offset unchanged.
                for (var step = 0; step < (int)rotation; step++)
                {
                    (x, y) = (y, -x);
                }
                result[i] = new Cell(centerX + x, centerY + y);
            }
            return result;
        }
    }
}
