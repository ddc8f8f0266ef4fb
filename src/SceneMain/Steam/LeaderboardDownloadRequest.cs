/*
 * Immutable description of one leaderboard download: which faction's board to use, which kind of
 * range, and the start and end values passed to Steam's entry download.
 * SteamLeaderboardsIntegration compares requests by reference.
 */
using Bravator.Core.GameData.Enums;

namespace SteamIntegration
{
    public class LeaderboardDownloadRequest
    {
        public FactionCode FactionCode
        {
            get;
        }
        public LeaderboardRequestRange Range
        {
            get;
        }
        public int RangeStart
        {
            get;
        }
        public int RangeEnd
        {
            get;
        }
        
        public LeaderboardDownloadRequest(FactionCode factionCode, LeaderboardRequestRange range,
            int rangeStart, int rangeEnd)
        {
            FactionCode = factionCode;
            Range = range;
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
        }
    }
}
