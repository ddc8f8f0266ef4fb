/*
 * Holds the mission's soil areas together with the sets of dead and blocked map points.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Services
{
    public class SoilService
    {
        public List<Soil> Soils { get; } = new List<Soil>();
        public HashSet<Point> DeadLocations { get; } = new HashSet<Point>();
        public HashSet<Point> BlockedLocations { get; } = new HashSet<Point>();

        public IEnumerable<Point> GetAllBorderLocations(bool includeCompanions)
        {
            // The set merges tile keys that several soils share, so each point appears once. Dead
            // points are filtered lazily, so later changes to DeadLocations show up when the
            // result is enumerated.
            var result = new HashSet<Point>();
            foreach (var soil in Soils)
            {
                result.UnionWith(soil.TileSoils.Keys);
                if (includeCompanions)
                {
                    result.UnionWith(soil.CompanionTileSoils.Keys);
                }
            }
            return result.Where(x => !DeadLocations.Contains(x));
        }
    }
}
