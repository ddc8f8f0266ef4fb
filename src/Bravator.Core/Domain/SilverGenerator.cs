/*
 * A silver pile at a location, with optional alternative locations. A negative start count is
 * clamped to 0. GetGoldLeft divides by 100 and drops the remainder, so 250 silver gives 2 gold.
 * TakeSilver clamps a request to the range 0 to the current count and returns what it took: asking
 * 300 of 250 takes 250 and leaves the pile empty.
 */
using System;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class SilverGenerator : BaseEntity, IGoldGeneratorWithLocation
    {
        public const int SilverPerGold = 100;

        public SilverGenerator(Point location, Point[] alternativeLocations, int silverCount)
        {
            Location = location;
            AlternativeLocations = alternativeLocations ?? new Point[0];
            CurrentSilverCount = Math.Max(0, silverCount);
        }

        public Point[] AlternativeLocations { get; }
        public int CurrentSilverCount { get; private set; }
        public bool IsEmpty => CurrentSilverCount == 0;

        public int GetGoldLeft()
        {
            return CurrentSilverCount / SilverPerGold;
        }

        public int TakeSilver(int amount)
        {
            var taken = Math.Min(Math.Max(0, amount), CurrentSilverCount);
            CurrentSilverCount -= taken;
            return taken;
        }
    }
}
