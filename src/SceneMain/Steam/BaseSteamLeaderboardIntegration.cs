/*
 * Resolves a Steam leaderboard handle for each faction, creating the board if it does not exist,
 * and passes the handle to a subclass. FindLeaderboard first checks a static cache shared by all
 * instances. On a hit it calls OnLeaderboardFound at once; on a miss it starts an asynchronous
 * FindOrCreateLeaderboard call bound to that faction's CallResult. When Steam answers, each
 * faction's callback goes through LeaderboardFound, which caches a handle that was found and calls
 * OnLeaderboardFound, or calls OnLeaderboardNotFound on failure. Subclasses therefore get the same
 * callback whether the handle came from the cache or from Steam.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Environments;
using Bravator.Core.GameData.Enums;
using Steamworks;
using UnityEngine;

namespace SteamIntegration
{
    public abstract class BaseSteamLeaderboardIntegration
    {
        /// <summary>
        /// The board name is the environment type and the faction code joined by an underscore, so
        /// each environment has its own boards; for example, type X and faction Slav give "X_Slav".
        /// </summary>
        private const string LeaderboardNameFormat = "{0}_{1}";

        /// <summary>
        /// Because this is static, a handle found by one instance is reused by every other
        /// instance. Entries are only added here, never replaced or removed.
        /// </summary>
        private static readonly Dictionary<FactionCode, SteamLeaderboard_t> _leaderboardFindResults = new();

        /// <summary>
        /// There is one CallResult per faction because the result struct does not say which faction
        /// it answers; the callback bound to each CallResult supplies the faction.
        /// </summary>
        private readonly CallResult<LeaderboardFindResult_t> _medievalLeaderboardFindCall;
        private readonly CallResult<LeaderboardFindResult_t> _arabLeaderboardFindCall;
        private readonly CallResult<LeaderboardFindResult_t> _slavLeaderboardFindCall;
        private readonly CallResult<LeaderboardFindResult_t> _asianLeaderboardFindCall;

        protected BaseSteamLeaderboardIntegration()
        {
            _medievalLeaderboardFindCall = CallResult<LeaderboardFindResult_t>.Create(OnMedievalLeaderboardFound);
            _arabLeaderboardFindCall = CallResult<LeaderboardFindResult_t>.Create(OnArabLeaderboardFound);
            _slavLeaderboardFindCall = CallResult<LeaderboardFindResult_t>.Create(OnSlavLeaderboardFound);
            _asianLeaderboardFindCall = CallResult<LeaderboardFindResult_t>.Create(OnAsianLeaderboardFound);
        }
        
        /// <summary>
        /// This is called synchronously from inside FindLeaderboard on a cache hit, and later from
        /// the Steam callback after a successful lookup.
        /// </summary>
        protected abstract void OnLeaderboardFound(FactionCode factionCode, SteamLeaderboard_t steamLeaderboard);

        /// <summary>
        /// The default does nothing. Override it to react when the board is missing or the lookup
        /// hit an I/O error.
        /// </summary>
        protected virtual void OnLeaderboardNotFound()
        {
        }

        /// <summary>
        /// On a cache miss, a faction outside the four handled cases throws
        /// ArgumentOutOfRangeException, and only after the Steam call has already been issued.
        /// </summary>
        protected void FindLeaderboard(FactionCode factionCode)
        {
            Debug.LogWarning($"SteamIntegration - BaseSteamLeaderboardIntegration - FindLeaderboard: factionCode={factionCode}.");
            
            // A cache hit skips the Steam round trip entirely.
            if (_leaderboardFindResults.TryGetValue(factionCode, out var steamLeaderboard))
            {
                OnLeaderboardFound(factionCode, steamLeaderboard);
                return;
            }

            var leaderboardName = string.Format(LeaderboardNameFormat, ApplicationEnvironment.Type, factionCode);
            // With the descending numeric sort, higher scores rank first.
            var apiCall = SteamUserStats.FindOrCreateLeaderboard(
                leaderboardName,
                ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,
                ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);

            switch (factionCode)
            {
                case FactionCode.Medieval:
                    _medievalLeaderboardFindCall.Set(apiCall);
                    break;
                case FactionCode.Arabian:
                    _arabLeaderboardFindCall.Set(apiCall);
                    break;
                case FactionCode.Slav:
                    _slavLeaderboardFindCall.Set(apiCall);
                    break;
                case FactionCode.Asian:
                    _asianLeaderboardFindCall.Set(apiCall);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(factionCode), factionCode, null);
            }

            Debug.LogWarning($"SteamIntegration - BaseSteamLeaderboardIntegration - FindLeaderboard: Called FindOrCreateLeaderboard({leaderboardName})");
        }

        private void OnMedievalLeaderboardFound(LeaderboardFindResult_t param, bool bIOFailure) =>
            LeaderboardFound(FactionCode.Medieval, param, bIOFailure);

        private void OnArabLeaderboardFound(LeaderboardFindResult_t param, bool bIOFailure) =>
            LeaderboardFound(FactionCode.Arabian, param, bIOFailure);

        private void OnSlavLeaderboardFound(LeaderboardFindResult_t param, bool bIOFailure) =>
            LeaderboardFound(FactionCode.Slav, param, bIOFailure);

        private void OnAsianLeaderboardFound(LeaderboardFindResult_t param, bool bIOFailure) =>
            LeaderboardFound(FactionCode.Asian, param, bIOFailure);

        private void LeaderboardFound(FactionCode factionCode, LeaderboardFindResult_t pCallback, bool bIOFailure)
        {
            // m_bLeaderboardFound is a byte flag where 1 means found. A missing board and an I/O
            // failure both go to OnLeaderboardNotFound, and nothing is cached for either.
            if (!(pCallback.m_bLeaderboardFound == 1) || bIOFailure)
            {
                Debug.LogWarning($"SteamIntegration - BaseSteamLeaderboardIntegration - LeaderboardFound: There was an error retrieving the FindOrCreateLeaderboard for faction {factionCode}.");
                OnLeaderboardNotFound();
                return;
            }
            
            var steamLeaderboard = pCallback.m_hSteamLeaderboard;
            Debug.LogWarning($"SteamIntegration - BaseSteamLeaderboardIntegration - LeaderboardFound: pCallback.m_hSteamLeaderboard.m_SteamLeaderboard: {steamLeaderboard.m_SteamLeaderboard}");

            // This guard keeps Add from throwing when two lookups for the same faction were in
            // flight before either cached its result. The first handle stored is kept.
            if (!_leaderboardFindResults.ContainsKey(factionCode))
            {
                _leaderboardFindResults.Add(factionCode, steamLeaderboard);
            }
            OnLeaderboardFound(factionCode, steamLeaderboard);
        }
    }
}
