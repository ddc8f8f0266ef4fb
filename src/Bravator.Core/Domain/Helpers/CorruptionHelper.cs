/*
 * Maps a corruption amount onto a zero-based level index.
 */
using System;

namespace Bravator.Core.Domain.Helpers
{
    public static class CorruptionHelper
    {
        public static int GetCorruptionLevel(int corruption, int maxCorruption, int corruptionLevelCount)
        {
            if (maxCorruption <= 0 || corruptionLevelCount <= 0)
            {
                return 0;
            }

            // The product is computed as a long so it cannot overflow int. For example, 50 of 100
            // with 4 levels gives 2, while 100 of 100 gives 4, which is then clamped to 3.
            var level = (int)((long)Math.Max(0, corruption) * corruptionLevelCount / maxCorruption);
            return Math.Min(corruptionLevelCount - 1, level);
        }
    }
}
