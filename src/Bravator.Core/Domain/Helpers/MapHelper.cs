/*
 * Converts between grid coordinates and Unity world vectors: grid X goes to world Z, grid Y goes
 * to world X, and height goes to world Y.
 */
using Bravator.Core.Common;
using UnityEngine;

namespace Bravator.Core.Domain.Helpers
{
    public static class MapHelper
    {
        public static Vector3 ConvertToMap(float x, float y, float height)
        {
            return new Vector3(y, height, x);
        }

        public static Vector3 ConvertToMap(Point location)
        {
            return ConvertToMap(location.X, location.Y, 0f);
        }

        public static Vector3 ConvertToMap(this Vector2 position)
        {
            return ConvertToMap(position.x, position.y, 0f);
        }

        public static Vector3 ConvertToMap3D(this Vector3 position)
        {
            // Projects a world position to a flat vector with fixed factors; for example, (1,0,1)
            // gives (0, 0.828).
            return new Vector3((position.x - position.z) * 0.712f, (position.z + position.x + position.y) * 0.414f);
        }

        public static Vector2 ConvertV3ToV2(Vector3 position)
        {
            // Reverses ConvertToMap and drops the height.
            return new Vector2(position.z, position.x);
        }

        public static Vector3 ConvertToMapPoint(this Point location)
        {
            return ConvertToMap(location);
        }

        public static Vector3 ConvertV2ToV3(this Vector2 position)
        {
            return ConvertToMap(position);
        }

        /// <summary>
        /// Unlike the extension overload, this one takes an explicit height.
        /// </summary>
        public static Vector3 ConvertV2ToV3(Vector2 position, float height = 0f)
        {
            return ConvertToMap(position.x, position.y, height);
        }

        public static Point ConvertV3ToPoint(Vector3 position)
        {
            // Rounds to the nearest cell; for example, world (2.6, 0, 1.4) gives Point(1, 3).
            return new Point(Mathf.RoundToInt(position.z), Mathf.RoundToInt(position.x));
        }
    }
}
