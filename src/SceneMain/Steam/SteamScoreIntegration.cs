/*
 * Uploads one score to a faction's leaderboard. SendScore stores the score and asks the base class
 * for the leaderboard, OnLeaderboardFound uploads it, and the upload callback logs the outcome and
 * resets the stored score to 0. Scores below 1 are never sent.
 */
using Bravator.Core.GameData.Enums;
using Steamworks;
using UnityEngine;

namespace SteamIntegration
{
    public class SteamScoreIntegration : BaseSteamLeaderboardIntegration
    {
        private readonly CallResult<LeaderboardScoreUploaded_t> _leaderboardScoreUploadCall;
        
        /// <summary>
        /// Only one score is held; a second SendScore before the leaderboard is found replaces this
        /// value.
        /// </summary>
        private int _score;

        public SteamScoreIntegration()
        {
            _leaderboardScoreUploadCall = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
        }
        
        public void SendScore(FactionCode factionCode, int score)
        {
            Debug.LogWarning($"SteamIntegration - SteamScoreIntegration - SendScore: factionCode={factionCode}, score={score}.");
            
            if (score < 1)
                return;
            
            if (!SteamManager.Initialized)
                return;

            _score = score;
            FindLeaderboard(factionCode);
        }

        protected override void OnLeaderboardFound(FactionCode factionCode, SteamLeaderboard_t steamLeaderboard)
        {
            Debug.LogWarning($"SteamIntegration - SteamScoreIntegration - OnLeaderboardFound: factionCode={factionCode}, score={_score}.");
            
            // Guards against a find result that arrives after the stored score has already been
            // uploaded and reset to 0.
            if (_score < 1)
                return;

            // KeepBest leaves Steam's stored entry unchanged when it is already better than this
            // score.
            var uploadMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
            
            var apiCall = SteamUserStats.UploadLeaderboardScore(steamLeaderboard, uploadMethod, _score, null, 0);

            _leaderboardScoreUploadCall.Set(apiCall);
        }

        private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
        {
            if (_score < 1)
                return;
            
            if (!(pCallback.m_bSuccess == 1) || bIOFailure)
            {
                Debug.LogWarning("SteamIntegration - SteamScoreIntegration - OnLeaderboardScoreUploaded: There was an error UploadLeaderboardScore.");
            }
            else
            {
                Debug.LogWarning($"SteamIntegration - SteamScoreIntegration - OnLeaderboardScoreUploaded: UploadLeaderboardScore - success! score={pCallback.m_nScore}, " +
                          $"rankNew={pCallback.m_nGlobalRankNew}, scoreChanged={pCallback.m_bScoreChanged}");
            }

            // Reset after both success and failure, so a later find result without a new SendScore
            // uploads nothing.
            _score = 0;
        }
    }
}
