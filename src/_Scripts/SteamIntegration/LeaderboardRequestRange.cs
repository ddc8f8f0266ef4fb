/*
 * Which part of a leaderboard to request: global, around the player's own score, or friends.
 */
namespace SteamIntegration
{
    public enum LeaderboardRequestRange
    {
        Global,
        MyScore,
        Friends
    }
}
