/*
 * Converts between grid coordinates and 2D map positions with one linear pair: map x = (b −
 * a)·0.712 and map y = (a + b)·0.414. The overloads differ only in which components become a and
 * b. Convert2DPositionToPoint and ConvertFromMap undo this transform.
 */
using Bravator.Core.Common;
using UnityEngine;

namespace Utils
{
    public static class Map2DHelper
    {
        /// <summary>
        /// Added to map y before the reverse conversion; the forward conversions do not apply it.
        /// </summary>
        private const float TilePositionShiftY = -0.1f;

        public static Vector2 ConvertToMapPoint(this Point location)
        {
            return ConvertToMapPoint(location.X, location.Y, 0);
        }

        public static Vector2 ConvertToMapPoint(this Vector2 backPosition)
        {
            return ConvertToMapPoint(backPosition.x, backPosition.y);
        }

        /// <summary>
        /// Example: Point(1,2) maps to (0.712, 1.242). Going back, the shifted y 1.142/0.414 ≈
        /// 2.758 and x/0.712 = 1 give distance 3.758 and y 1.758. Halving and rounding up yields
        /// (1,2).
        /// </summary>
        public static Point Convert2DPositionToPoint(this Vector3 position)
        {
            var distance = position.x / 0.712f + (position.y + TilePositionShiftY) / 0.414f;
            var y = (position.y + TilePositionShiftY) / 0.414f - position.x / 0.712f;
            return new Point(Mathf.CeilToInt(y / 2), Mathf.CeilToInt(distance / 2));
        }

        public static Vector2 ConvertToMapPoint(Vector3 location)
        {
            // Passing (z, x) makes this equal to ConvertToMap on the same vector.
            return ConvertToMapPoint(location.z, location.x);
        }

        public static Vector3 ConvertToMapPoint(this Corner corner, float yOffset = 0)
        {
            return ConvertToMapPoint(corner.X, corner.Y, yOffset);
        }

        public static Vector2 ConvertToMap(this Vector3 transformPosition)
        {
            float xMap = (transformPosition.x - transformPosition.z) * 0.712f;
            float yMap = (transformPosition.z + transformPosition.x) * 0.414f;
            return new Vector2(xMap, yMap);
        }

        public static Vector3 ConvertToMap3D(Vector3 transformPosition)
        {
            float xMap = (transformPosition.x - transformPosition.z) * 0.712f;
            // Same as ConvertToMap, except the vertical input y also raises map y.
            float yMap = (transformPosition.z + transformPosition.x + transformPosition.y) * 0.414f;
            return new Vector3(xMap, yMap);
        }

        /// <summary>
        /// Inverts ConvertToMap with y set to 0. Example: map (−0.712, 1.242) gives distance 3, x =
        /// (−1 + 3)/2 = 1 and z = 2.
        /// </summary>
        public static Vector3 ConvertFromMap(Vector3 mapPosition)
        {
            var distance = mapPosition.y / 0.414f;
            var x = (mapPosition.x / 0.712f + distance) / 2;
            var z = distance - x;

            return new Vector3(x, 0, z);
        }

        private static Vector2 ConvertToMapPoint(float xMap2D, float yMap2D, float yOffset = 0)
        {
            // Example: a = 1, b = 2 gives (0.712, 1.242 + yOffset).
            var xMap = (yMap2D - xMap2D) * 0.712f;
            var yMap = (xMap2D + yMap2D) * 0.414f + yOffset;
            return new Vector2(xMap, yMap);
        }
    }
}
