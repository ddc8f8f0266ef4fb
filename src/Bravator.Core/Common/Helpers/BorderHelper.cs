/*
 * Tells which sides two orthogonally adjacent points share.
 */
using System;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Common.Helpers
{
    public static class BorderHelper
    {
        /// <summary>
        /// direction1 is the side of point1 that faces point2, and direction2 is the opposite side
        /// of point2. For (0, 0) and (0, 1) they are Top and Bottom. Diagonal, distant or equal
        /// points throw ArgumentException.
        /// </summary>
        public static void GetDirections(Point point1, Point point2, out Direction direction1, out Direction direction2)
        {
            var delta = point2 - point1;
            if (delta == new Point(0, 1))
            {
                direction1 = Direction.Top;
                direction2 = Direction.Bottom;
            }
            else if (delta == new Point(1, 0))
            {
                direction1 = Direction.Right;
                direction2 = Direction.Left;
            }
            else if (delta == new Point(0, -1))
            {
                direction1 = Direction.Bottom;
                direction2 = Direction.Top;
            }
            else if (delta == new Point(-1, 0))
            {
                direction1 = Direction.Left;
                direction2 = Direction.Right;
            }
            else
            {
                throw new ArgumentException($"Points {point1} and {point2} are not neighbours");
            }
        }
    }
}
