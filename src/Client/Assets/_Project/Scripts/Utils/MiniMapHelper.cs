/*
 * Converts a grid point into a diamond-shaped minimap offset, scaled by tile size.
 */
using Bravator.Core.Common;
using UnityEngine;

namespace Utils
{
    public static class MiniMapHelper
    {
        public static Vector3 ConvertPointToCircleMiniMapTileView(Point point, float tileSize)
        {
            var x = point.X;
            var z = point.Y;
            
            var xOffset = (z - x) * 0.466f;
            var zOffset = (x + z) * 0.285f;

            var xPosition = xOffset;
            var zPosition = zOffset;
            var yPosition = 0;
            
            // The result lies in Vector3's x/y plane with z zero; point (1,0) at size 1 gives
            // (-0.466, 0.285, 0).
            var position = new Vector3(xPosition, zPosition, yPosition) * tileSize;
            return position;
        }
    }
}
