/*
 * Holds a light source whose lit Point set is computed once, in the constructor. That set is the
 * square range of the given radius around the position, merged with any extra neighbor points; a
 * null neighbor sequence adds nothing.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class LightSource
    {
        public LightSource(int radius, Point position, IEnumerable<Point> neighbors)
        {
            Radius = radius;
            Position = position;
            Locations = new HashSet<Point>(position.GetSquareRangeHashSet(radius));
            if (neighbors != null)
            {
                Locations.UnionWith(neighbors);
            }
        }

        public int Radius { get; }
        public Point Position { get; }
        public HashSet<Point> Locations { get; }
    }
}
