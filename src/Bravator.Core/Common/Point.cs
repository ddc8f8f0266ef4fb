/*
 * Integer tile coordinate, compared by value, with Y growing toward Top and X toward Right. It
 * gives neighbours in four or eight directions, square and circular ranges, and the 25 cells of a
 * tile in Cell's grid. It also gives the corners at the ends of one tile side, which ties it to
 * Cell, Corner and Rotation.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Extensions;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Common
{
    public struct Point : IEquatable<Point>
    {
        public static readonly Point Center = new Point(0, 0);

        public int X { get; set; }
        public int Y { get; set; }

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public Point GetTop() => new Point(X, Y + 1);
        public Point GetRight() => new Point(X + 1, Y);
        public Point GetBottom() => new Point(X, Y - 1);
        public Point GetLeft() => new Point(X - 1, Y);
        public Point GetTopLeft() => new Point(X - 1, Y + 1);
        public Point GetTopRight() => new Point(X + 1, Y + 1);
        public Point GetBottomLeft() => new Point(X - 1, Y - 1);
        public Point GetBottomRight() => new Point(X + 1, Y - 1);

        /// <summary>
        /// Each of the eight directions maps to one offset. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Point GetNeighbour(Direction direction)
        {
            switch (direction)
            {
                case Direction.Top: return GetTop();
                case Direction.Right: return GetRight();
                case Direction.Bottom: return GetBottom();
                case Direction.Left: return GetLeft();
                case Direction.RightTop: return GetTopRight();
                case Direction.RightBottom: return GetBottomRight();
                case Direction.LeftBottom: return GetBottomLeft();
                case Direction.LeftTop: return GetTopLeft();
                default: throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }

        /// <summary>
        /// Returns only the four orthogonal neighbours; diagonals are left out.
        /// </summary>
        public HashSet<Point> GetNeighboursHashSet()
        {
            return new HashSet<Point> { GetTop(), GetRight(), GetBottom(), GetLeft() };
        }

        /// <summary>
        /// Square range of side 2 * range + 1. Range 1 gives 9 points, or 8 when includeCenter is
        /// false. A negative range gives an empty set.
        /// </summary>
        public HashSet<Point> GetSquareRangeHashSet(int range, bool includeCenter = true)
        {
            var result = new HashSet<Point>();
            for (var x = X - range; x <= X + range; x++)
            {
                for (var y = Y - range; y <= Y + range; y++)
                {
                    var point = new Point(x, y);
                    if (includeCenter || point != this)
                    {
                        result.Add(point);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Keeps points whose squared distance is at most radius squared. Radius 1 gives the centre
        /// and its four orthogonal neighbours, since diagonals have squared distance 2. Radius 0
        /// gives only the centre.
        /// </summary>
        public List<Point> GetCircleRange(int radius)
        {
            var result = new List<Point>();
            for (var x = X - radius; x <= X + radius; x++)
            {
                for (var y = Y - radius; y <= Y + radius; y++)
                {
                    var dx = x - X;
                    var dy = y - Y;
                    if (dx * dx + dy * dy <= radius * radius)
                    {
                        result.Add(new Point(x, y));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills a caller-supplied array, which needs at least four slots, in the order Top, Right,
        /// Bottom, Left.
        /// </summary>
        public void GetBorealCircleLocations(Point[] locations)
        {
            locations[0] = GetTop();
            locations[1] = GetRight();
            locations[2] = GetBottom();
            locations[3] = GetLeft();
        }

        /// <summary>
        /// Works as the inverse of Cell.ToPoint. Tile (1, 0) yields X from 3 to 7 and Y from -2 to
        /// 2, ordered by X and then Y.
        /// </summary>
        public Cell[] GetCells()
        {
            var cells = new Cell[Cell.CellsPerTileSide * Cell.CellsPerTileSide];
            var half = Cell.CellsPerTileSide / 2;
            var index = 0;
            for (var i = 0; i < Cell.CellsPerTileSide; i++)
            {
                for (var j = 0; j < Cell.CellsPerTileSide; j++)
                {
                    cells[index++] = new Cell(X * Cell.CellsPerTileSide + i - half, Y * Cell.CellsPerTileSide + j - half);
                }
            }

            return cells;
        }

        public void GetCorners(Rotation rotation, out Corner corner1, out Corner corner2)
        {
            // Rotating Top tells which side the rotation faces. The two corners at the ends of
            // that side are returned so that going from corner1 to corner2 walks clockwise: Top
            // runs left to right and Right runs top to bottom. Left and any other result use the
            // default branch.
            var sides = rotation.RotateDirections(new[] { Direction.Top });
            switch (sides[0])
            {
                case Direction.Top:
                    corner1 = new Corner(X - 0.5f, Y + 0.5f);
                    corner2 = new Corner(X + 0.5f, Y + 0.5f);
                    break;
                case Direction.Right:
                    corner1 = new Corner(X + 0.5f, Y + 0.5f);
                    corner2 = new Corner(X + 0.5f, Y - 0.5f);
                    break;
                case Direction.Bottom:
                    corner1 = new Corner(X + 0.5f, Y - 0.5f);
                    corner2 = new Corner(X - 0.5f, Y - 0.5f);
                    break;
                default:
                    corner1 = new Corner(X - 0.5f, Y - 0.5f);
                    corner2 = new Corner(X - 0.5f, Y + 0.5f);
                    break;
            }
        }

        public Direction GetPointDirection()
        {
            // Picks the dominant axis, and ties go to the vertical one. (2, 2) and (-2, 2) give
            // Top, (3, -3) gives Bottom and (0, 0) gives Top.
            if (Math.Abs(Y) >= Math.Abs(X))
            {
                return Y >= 0 ? Direction.Top : Direction.Bottom;
            }

            return X > 0 ? Direction.Right : Direction.Left;
        }

        public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y);
        public static Point operator -(Point a, Point b) => new Point(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(Point a, Point b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point a, Point b) => !(a == b);

        public bool Equals(Point other) => this == other;
        public override bool Equals(object obj) => obj is Point other && this == other;
        public override int GetHashCode() => (X * 397) ^ Y;
        public override string ToString() => $"({X}, {Y})";
    }
}
