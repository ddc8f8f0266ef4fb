/*
 * Static helper giving a distance between a tile position and another point.
 */
using Bravator.Core.Common;

namespace SceneMain.Helpers
{
    public static class PathHelper
    {
        public static float GetDistance(Point tilePosition, Point argPoint)
        {
            return 0;
        }
    }
}
