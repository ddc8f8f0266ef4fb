/*
 * Map dimensions, plus a method that lists every integer point in the map's rectangle centered on
 * the origin.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.GameData.Models
{
    public class MapModel : IModel
    {
        public string Code { get; set; }
        public int XLength { get; set; }
        public int YLength { get; set; }

        /// <summary>
        /// Builds a new set on each call that covers -XLength..XLength by -YLength..YLength, so
        /// XLength 1 and YLength 2 give 3 by 5, which is 15 points; negative lengths give an empty
        /// set.
        /// </summary>
        public HashSet<Point> GetTilePointsInside()
        {
            var result = new HashSet<Point>();
            for (var x = -XLength; x <= XLength; x++)
            {
                for (var y = -YLength; y <= YLength; y++)
                {
                    result.Add(new Point(x, y));
                }
            }

            return result;
        }
    }
}
