/*
 * Builds random float offsets from one shared Random. NextDouble is in [0, 1), so the offset falls
 * in [-maxDeviation, maxDeviation); for example, 0.75 with a maximum of 4 gives (1.5 - 1) * 4 = 2.
 */
using System;

namespace Bravator.Core.Helpers
{
    public static class RandomHelper
    {
        public static readonly Random TrueRnd = new Random();

        public static float GetRandomDeviation(float maxDeviation)
        {
            return (float)(TrueRnd.NextDouble() * 2 - 1) * maxDeviation;
        }

        public static float Randomize(float value, float maxDeviation)
        {
            return value + GetRandomDeviation(maxDeviation);
        }
    }
}
