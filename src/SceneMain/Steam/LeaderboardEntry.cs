/*
 * One downloaded leaderboard row, filled from Steam entry data.
 */
namespace SteamIntegration
{
    public struct LeaderboardEntry
    {
        public int Rank { get; set; }
        public string UserName { get; set; }
        public int Score { get; set; }
        public bool IsCurrentPlayer { get; set; }
    }
}
