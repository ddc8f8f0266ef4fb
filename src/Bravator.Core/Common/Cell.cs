/*
 * Fine grid coordinate with five cells per tile side, where tile (0, 0) covers cells -2 to 2 on
 * each axis. ToPoint maps a cell to the tile that holds it.
 */
using System;

namespace Bravator.Core.Common
{
    public class Cell : IEquatable<Cell>
    {
        public const int CellsPerTileSide = 5;

        public int X { get; set; }
        public int Y { get; set; }

        public Cell()
        {
        }

        public Cell(int x, int y)
        {
            X = x;
            Y = y;
        }

        public Point ToPoint()
        {
            var half = CellsPerTileSide / 2;
            // Shifting by half before flooring centres each tile: cell 2 gives FloorDiv(4) = 0 and
            // cell 3 gives 1. Cell -3 gives floor(-0.2) = -1, where integer division would give 0.
            return new Point(FloorDiv(X + half), FloorDiv(Y + half));
        }

        public bool Equals(Cell other) => other != null && X == other.X && Y == other.Y;
        public override bool Equals(object obj) => Equals(obj as Cell);
        public override int GetHashCode() => (X * 397) ^ Y;
        public override string ToString() => $"({X}, {Y})";

        private static int FloorDiv(int value)
        {
            return (int)Math.Floor((double)value / CellsPerTileSide);
        }
    }
}
