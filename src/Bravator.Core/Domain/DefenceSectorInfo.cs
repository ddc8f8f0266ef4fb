/*
 * Sums defence per location within one sector, with a running total.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class DefenceSectorInfo
    {
        public Dictionary<Point, int> DefenceSources { get; } = new Dictionary<Point, int>();
        public int TotalDefence { get; private set; }

        public void AddSource(Point location, int defence)
        {
            // A missing key leaves current at 0, so the first add just stores the defence; adding
            // 3 then 2 at one point gives 5, and TotalDefence grows by both.
            DefenceSources.TryGetValue(location, out var current);
            DefenceSources[location] = current + defence;
            TotalDefence += defence;
        }
    }
}
