using Bravator.Core.Common;
using UnityEngine;

namespace Bravator.Core.Domain.Helpers
{
    public static class MapHelper
    {
        public static Vector3 ConvertToMap(float x, float y, float height)
        {
            return new Vector3(x, height, y);
        }

        public static Vector3 ConvertToMap(Point location)
        {
            return ConvertToMap(location.X, location.Y, 0f);
        }

        public static Vector3 ConvertToMap(this Vector2 position)
        {
            return ConvertToMap(position.x, position.y, 0f);
        }

        public static Vector3 ConvertToMapPoint(Point location)
        {
            return ConvertToMap(location);
        }

        public static Vector3 ConvertV2ToV3(this Vector2 position)
        {
            return ConvertToMap(position);
        }

        public static Point ConvertV3ToPoint(Vector3 position)
        {
            return new Point(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.z));
        }
    }
}
