/*
 * Immutable spawn location paired with the clan to spawn there and, optionally, a support clan.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class BravatorSpawnPoint
    {
        public BravatorSpawnPoint(Point location, BravatorClanSpawnInfo bravatorClanSpawnInfo)
        {
            Location = location;
            BravatorClanSpawnInfo = bravatorClanSpawnInfo;
        }

        public BravatorSpawnPoint(Point location, BravatorClanSpawnInfo bravatorClanSpawnInfo, BravatorClanSpawnInfo supportBravatorClanSpawnInfo)
            : this(location, bravatorClanSpawnInfo)
        {
            // With the two-argument constructor the support clan stays null, so readers must check
            // for it before use.
            SupportBravatorClanSpawnInfo = supportBravatorClanSpawnInfo;
        }

        public Point Location { get; }
        public BravatorClanSpawnInfo BravatorClanSpawnInfo { get; }
        public BravatorClanSpawnInfo SupportBravatorClanSpawnInfo { get; }
    }
}
