/*
 * Counts, for each tile corner of a castle, how many of the castle's tiles touch it, optionally
 * keeping only corners that hold a tower. Corners sit at half-integer offsets from tile centers.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Helpers
{
    public static class CornerHelper
    {
        public static Dictionary<Corner, int> GetCastleCornerConnections(Castle castle, bool onlyTowerCorners)
        {
            var result = new Dictionary<Corner, int>();
            var locations = castle.Locations;
            foreach (var location in locations)
            {
                foreach (var corner in GetCorners(location))
                {
                    if (onlyTowerCorners && castle.Towers.All(x => !corner.Equals(x.Corner)))
                    {
                        continue;
                    }
                    // A corner shared by neighbouring tiles is visited once per tile but always
                    // gets the same count, so each key ends up with one value.
                    result[corner] = corner.GetConnectedLocation().Count(locations.Contains);
                }
            }
            return result;
        }

        public static IEnumerable<Corner> GetCorners(Point location)
        {
            // Each tile yields four corners half a tile away; for example, tile (2,3) gives
            // (1.5,2.5), (2.5,2.5), (1.5,3.5) and (2.5,3.5).
            yield return new Corner(location.X - 0.5f, location.Y - 0.5f);
            yield return new Corner(location.X + 0.5f, location.Y - 0.5f);
            yield return new Corner(location.X - 0.5f, location.Y + 0.5f);
            yield return new Corner(location.X + 0.5f, location.Y + 0.5f);
        }
    }
}
