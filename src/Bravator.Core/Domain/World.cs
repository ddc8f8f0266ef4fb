/*
 * Game world settings for hand size, gold, redraws, card preview and day and night length. Each
 * starts from the matching public default constant and can be changed afterwards. Only the start
 * location is fixed at construction.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class World
    {
        public const int DefaultHandSize = 5;
        public const int DefaultStartGold = 10;
        public const int DefaultMaxGold = 30;
        public const int DefaultGoldPerTick = 1;
        public const float DefaultGoldTickSec = 2f;
        public const int DefaultRedrawCount = 2;
        public const int DefaultRedrawPenaltySec = 10;
        public const int DefaultPreviewCardCount = 3;
        /// <summary>
        /// With the defaults, one day plus one night lasts 120 + 60 = 180 seconds.
        /// </summary>
        public const float DefaultDayLengthSec = 120f;
        public const float DefaultNightLengthSec = 60f;

        public World(Point startLocation)
        {
            StartLocation = startLocation;
        }

        public Point StartLocation { get; }
        public int HandSize { get; set; } = DefaultHandSize;
        public int StartGold { get; set; } = DefaultStartGold;
        public int MaxGold { get; set; } = DefaultMaxGold;
        public int GoldPerTick { get; set; } = DefaultGoldPerTick;
        public float GoldTickSec { get; set; } = DefaultGoldTickSec;
        public int RedrawCount { get; set; } = DefaultRedrawCount;
        public int RedrawPenaltySec { get; set; } = DefaultRedrawPenaltySec;
        public int PreviewCardCount { get; set; } = DefaultPreviewCardCount;
        public float DayLengthSec { get; set; } = DefaultDayLengthSec;
        public float NightLengthSec { get; set; } = DefaultNightLengthSec;
    }
}
