/*
 * Downloads one leaderboard range at a time and passes the rows, as LeaderboardEntry records, to
 * the delegate given at construction. GetLeaderboard starts a request when idle, or parks the
 * newest request in _nextRequest while another is in flight. The base class resolves the faction's
 * handle, OnLeaderboardFound starts the entry download, and OnLeaderboardDownloaded converts the
 * rows and delivers them. Update must be called repeatedly to promote a parked request once
 * _currentRequest has been cleared. Because there is a single waiting slot, only the latest parked
 * request survives.
 */
using System;
using Bravator.Core.GameData.Enums;
using Steamworks;
using UnityEngine;

namespace SteamIntegration
{
    public class SteamLeaderboardsIntegration : BaseSteamLeaderboardIntegration
    {
        private readonly CallResult<LeaderboardScoresDownloaded_t> _leaderboardDownloadCall;

        /// <summary>
        /// This is non-null while a lookup or download is in flight. It is cleared on delivery, on
        /// failure, or when a parked request supersedes it.
        /// </summary>
        private LeaderboardDownloadRequest _currentRequest;
        /// <summary>
        /// This slot holds at most one waiting request; a newer request overwrites an older one.
        /// </summary>
        private LeaderboardDownloadRequest _nextRequest;
        /// <summary>
        /// The delegate receives the converted rows and the range they were requested for. Its int
        /// return value is not read here.
        /// </summary>
        private readonly Func<LeaderboardEntry[], LeaderboardRequestRange, int> _onLeaderboardLoaded;

        public SteamLeaderboardsIntegration(Func<LeaderboardEntry[], LeaderboardRequestRange, int> onLeaderboardLoaded)
        {
            _leaderboardDownloadCall = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardDownloaded);
            _onLeaderboardLoaded = onLeaderboardLoaded;
        }

        public void GetLeaderboard(LeaderboardDownloadRequest request)
        {
            // If the Steam client is not initialized, the request is dropped rather than queued.
            if (!SteamManager.Initialized)
                return;

            if (_currentRequest == null)
            {
                Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - GetLeaderboard: set _currentRequest {request.FactionCode}.");
                _currentRequest = request;
                FindLeaderboard(_currentRequest.FactionCode);
                return;
            }

            // The comparison is by reference. Asking again for the request already in flight
            // cancels whatever was parked behind it, so the current request is the one that gets
            // delivered.
            if (_currentRequest == request)
            {
                Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - GetLeaderboard: clear _nextRequest {request.FactionCode}.");
                _nextRequest = null;
                return;
            }
            
            Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - GetLeaderboard: set _nextRequest {request.FactionCode}.");
            _nextRequest = request;
        }

        /// <summary>
        /// This relies on _currentRequest, which GetLeaderboard or Update sets before calling
        /// FindLeaderboard.
        /// </summary>
        protected override void OnLeaderboardFound(FactionCode factionCode, SteamLeaderboard_t steamLeaderboard)
        {
            Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - OnLeaderboardFound: {factionCode}.");
            
            ELeaderboardDataRequest downloadRequestType;
            switch (_currentRequest.Range)
            {
                case LeaderboardRequestRange.Global:
                    downloadRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
                    break;
                case LeaderboardRequestRange.MyScore:
                    // MyScore maps to entries around the user, so RangeStart and RangeEnd are
                    // offsets from the player's own rank (for example -4 to 5). Global uses
                    // absolute ranks.
                    downloadRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
                    break;
                case LeaderboardRequestRange.Friends:
                    downloadRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            var apiCall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, downloadRequestType,
                _currentRequest.RangeStart, _currentRequest.RangeEnd);
            
            _leaderboardDownloadCall.Set(apiCall);
        }

        /// <summary>
        /// Clearing the slot lets Update start a parked request. If none is parked, the failed
        /// request is simply dropped.
        /// </summary>
        protected override void OnLeaderboardNotFound()
        {
            _currentRequest = null;
        }

        private void OnLeaderboardDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
        {
            Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - OnLeaderboardDownloaded: _currentRequest {_currentRequest.FactionCode}.");
            
            // A newer request arrived during this download, so this result is discarded and the
            // slot is freed. Update then starts the parked request.
            if (_nextRequest != null)
            {
                Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - OnLeaderboardDownloaded: Rerun request.");
                _currentRequest = null;
                return;
            }
            
            if (bIOFailure)
            {
                Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - OnLeaderboardDownloaded: There was an error retrieving the FindOrCreateLeaderboard.");
                _currentRequest = null;
                return;
            }

            Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - OnLeaderboardDownloaded: pCallback.LeaderboardScoresDownloaded_t.m_SteamLeaderboard: {pCallback.m_cEntryCount}");
            
            // m_cEntryCount can be smaller than the requested range when the board has fewer rows.
            var entries = new LeaderboardEntry[pCallback.m_cEntryCount];

            // The local ID is fetched once so that each row can be flagged by comparing Steam IDs.
            var steamId = SteamUser.GetSteamID();
            for (var i = 0; i < pCallback.m_cEntryCount; i++)
            {
                SteamUserStats.GetDownloadedLeaderboardEntry(
                    pCallback.m_hSteamLeaderboardEntries,
                    index: i,
                    out var entry,
                    pDetails: Array.Empty<int>(),
                    cDetailsMax: 3);

                // Rank is always the global rank, even for the Friends and MyScore ranges. The
                // name is looked up per row from the entry's Steam ID.
                entries[i] = new LeaderboardEntry
                {
                    Rank = entry.m_nGlobalRank,
                    UserName = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser),
                    Score = entry.m_nScore,
                    IsCurrentPlayer = entry.m_steamIDUser == steamId,
                };
            }

            // The requested range is passed along so the receiver knows which view the rows belong
            // to. The slot is cleared afterwards so the next request can start.
            _onLeaderboardLoaded.Invoke(entries, _currentRequest.Range);
            _currentRequest = null;
            
            Debug.LogWarning($"SteamIntegration - SteamLeaderboardsIntegration - OnLeaderboardDownloaded: _currentRequest = null.");
        }

        /// <summary>
        /// This acts only when idle. It moves the parked request into the current slot and starts
        /// its lookup, which runs straight on to the download when the faction's handle is already
        /// cached.
        /// </summary>
        public void Update()
        {
            if (_currentRequest == null && _nextRequest != null)
            {
                _currentRequest = _nextRequest;
                _nextRequest = null;
                FindLeaderboard(_currentRequest.FactionCode);
            }
        }
    }
}
