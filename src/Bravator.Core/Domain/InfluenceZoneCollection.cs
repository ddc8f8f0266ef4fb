/*
 * Keeps square zones of points keyed by their center point. Adding a zone at an existing center
 * replaces the old zone.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class InfluenceZoneCollection
    {
        private readonly Dictionary<Point, HashSet<Point>> _zones = new Dictionary<Point, HashSet<Point>>();

        public IEnumerable<HashSet<Point>> Items => _zones.Values;

        public void AddZone(Point center, int range)
        {
            _zones[center] = center.GetSquareRangeHashSet(range);
        }

        public void RemoveZone(Point center)
        {
            _zones.Remove(center);
        }

        public HashSet<Point> GetZoneByLocation(Point location)
        {
            if (_zones.TryGetValue(location, out var zone))
            {
                return zone;
            }
            // Lookup tries the location as a center first, then the first zone that contains it.
            // Overlapping zones resolve to whichever the dictionary enumerates first, and no match
            // yields a new empty set.
            return _zones.Values.FirstOrDefault(x => x.Contains(location)) ?? new HashSet<Point>();
        }
    }
}
