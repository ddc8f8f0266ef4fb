/*
 * Four-side rotation arithmetic; Wrap brings every result into the range 0 to 3.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Extensions
{
    public static class RotationExtensions
    {
        private const int SideCount = 4;

        public static Rotation Rotate(this Rotation rotation, int steps)
        {
            return (Rotation)Wrap((int)rotation + steps);
        }

        public static Direction Rotate(this Direction direction, Rotation rotation)
        {
            var value = (int)direction;
            // Directions come in groups of four, sides 0 to 3 and diagonals 4 to 7, and a rotation
            // stays inside its group. Example: LeftBottom (6) with rotation value 3 gives 4 +
            // Wrap(2 + 3) = 5, RightBottom.
            var group = value / SideCount * SideCount;
            return (Direction)(group + Wrap(value - group + (int)rotation));
        }

        public static Direction[] RotateDirections(this Rotation rotation, Direction[] directions)
        {
            var result = new Direction[directions.Length];
            for (var i = 0; i < directions.Length; i++)
            {
                result[i] = directions[i].Rotate(rotation);
            }

            return result;
        }

        private static int Wrap(int value)
        {
            // Adding SideCount after the remainder keeps negative input in range: -1 gives (-1 +
            // 4) % 4 = 3.
            return (value % SideCount + SideCount) % SideCount;
        }
    }
}
