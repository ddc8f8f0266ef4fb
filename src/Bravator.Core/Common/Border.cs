/*
 * Represents the edge between two points as an unordered pair. The constructor orders the points
 * by X and then by Y, so both argument orders give equal borders with equal hash codes.
 */
using System;

namespace Bravator.Core.Common
{
    public class Border : IEquatable<Border>
    {
        public Point Point1 { get; }
        public Point Point2 { get; }

        public Border(Point point1, Point point2)
        {
            // For example, (2, 0) and (1, 5) are swapped so that Point1 is (1, 5).
            if (point2.X < point1.X || (point2.X == point1.X && point2.Y < point1.Y))
            {
                (point1, point2) = (point2, point1);
            }

            Point1 = point1;
            Point2 = point2;
        }

        public bool Equals(Border other) => other != null && Point1 == other.Point1 && Point2 == other.Point2;
        public override bool Equals(object obj) => Equals(obj as Border);
        public override int GetHashCode() => (Point1.GetHashCode() * 397) ^ Point2.GetHashCode();
        public override string ToString() => $"{Point1}-{Point2}";
    }
}
