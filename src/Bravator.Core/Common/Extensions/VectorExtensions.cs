/*
 * Converts grid types to Unity vectors on the ground plane, with height 0. Grid X maps to world z
 * and grid Y to world x. Vectors can also be classified into the eight grid directions.
 */
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Common.Extensions
{
    public static class VectorExtensions
    {
        public static Vector2 ToV2(this Point point)
        {
            return new Vector2(point.X, point.Y);
        }

        public static Vector3 ToV3(this Corner corner)
        {
            return new Vector3(corner.Y, 0, corner.X);
        }

        public static Vector3 ToV3(this Cell cell)
        {
            // Dividing by CellsPerTileSide puts cells in tile units, so cell (5, 0) sits at 1
            // along z.
            return new Vector3((float)cell.Y / Cell.CellsPerTileSide, 0, (float)cell.X / Cell.CellsPerTileSide);
        }

        public static Vector3 ToVector3(this Vector2 position)
        {
            return new Vector3(position.y, 0, position.x);
        }

        public static Vector3 UnityForwardFromAngle(this Vector3 position, float angle)
        {
            var radians = angle * Mathf.Deg2Rad;
            // Angle 0 gives (0, 0, 1) and 90 gives (1, 0, 0), the same axes that GetDirection
            // reads with Atan2(x, z).
            return new Vector3(Mathf.Sin(radians), 0, Mathf.Cos(radians));
        }

        public static Direction GetDirection(this Vector2 from, Vector2 to)
        {
            return (to - from).ToVector3().GetDirection();
        }

        public static Direction GetDirection(this Vector3 direction)
        {
            var angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            // Atan2(x, z) measures from world +z, which is grid +X, so 0 degrees is Right and 90
            // is Top. Adding 360 and taking the remainder maps negative angles into 0 to 360. The
            // final % 8 folds 350 degrees, which rounds to 8, back to Right.
            var sector = Mathf.RoundToInt((angle + 360f) % 360f / 45f) % 8;
            switch (sector)
            {
                case 0: return Direction.Right;
                case 1: return Direction.RightTop;
                case 2: return Direction.Top;
                case 3: return Direction.LeftTop;
                case 4: return Direction.Left;
                case 5: return Direction.LeftBottom;
                case 6: return Direction.Bottom;
                default: return Direction.RightBottom;
            }
        }
    }
}
