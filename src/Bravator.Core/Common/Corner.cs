/*
 * Float position on the grid, used for points between tiles such as the half-unit corners built by
 * Point.GetCorners. Equality compares the floats exactly.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Common
{
    public class Corner : IEquatable<Corner>
    {
        public float X { get; set; }
        public float Y { get; set; }

        public Corner()
        {
        }

        public Corner(float x, float y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Returns the four tiles around the corner, starting from the floored coordinates. Corner
        /// (0.5, -0.5) gives (0, -1), (1, -1), (0, 0) and (1, 0).
        /// </summary>
        public List<Point> GetConnectedLocation()
        {
            var left = (int)Math.Floor(X);
            var bottom = (int)Math.Floor(Y);
            return new List<Point>
            {
                new Point(left, bottom),
                new Point(left + 1, bottom),
                new Point(left, bottom + 1),
                new Point(left + 1, bottom + 1)
            };
        }

        public bool Equals(Corner other) => other != null && X == other.X && Y == other.Y;
        public override bool Equals(object obj) => Equals(obj as Corner);
        public override int GetHashCode() => (X.GetHashCode() * 397) ^ Y.GetHashCode();
        public override string ToString() => $"({X}, {Y})";
    }
}
