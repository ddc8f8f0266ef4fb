// Stand-in for the Steamworks API (Steamworks.NET) with the Steam client not running: every call answers as Steam does
// then (false, invalid handles, empty results), and no call result ever arrives.
namespace Steamworks
{
    public static class SteamApps
    {
        /// <summary>
        /// Steamworks.NET throws InvalidOperationException from these calls when the API is not
        /// initialised; these stubs return values instead.
        /// </summary>
        public static bool GetCurrentBetaName(out string pchName, int cchNameBufferSize)
        {
            pchName = null;
            return false;
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => CSteamID.Nil;
    }

    public static class SteamFriends
    {
        public static string GetFriendPersonaName(CSteamID steamIDFriend) => string.Empty;
    }

    public static class SteamUserStats
    {
        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName,
            ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            return SteamAPICall_t.Invalid;
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard,
            ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            return SteamAPICall_t.Invalid;
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index,
            out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = new LeaderboardEntry_t();
            return false;
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard,
            ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails,
            int cScoreDetailsCount)
        {
            return SteamAPICall_t.Invalid;
        }
    }

    public sealed class CallResult<T> where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private readonly APIDispatchDelegate _func;
        private SteamAPICall_t _hAPICall = SteamAPICall_t.Invalid;

        private CallResult(APIDispatchDelegate func)
        {
            _func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func) => new CallResult<T>(func);

        /// <summary>
        /// Only stores the handle; the real CallResult registers it with the callback dispatcher,
        /// and this stub never calls _func.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall)
        {
            _hAPICall = hAPICall;
        }
    }
}
