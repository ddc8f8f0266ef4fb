/*
 * Shows a Steam leaderboard for one faction as an encyclopedia state, in either a global or a
 * friends view. Init creates the Steam integration and the entry container on the first call and
 * reuses them after that. It then asks for the board and sets the page headers. The integration is
 * ticked from Update and reports back through OnLeaderboardLoaded, which hides the loading
 * indicator, fills the entries and decides whether to offer the "view my score" button. That
 * button sends the request again for the player's own range, using the controller's current group
 * and filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Containers;
using Steamworks;
using SteamIntegration;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneEncyclopedia
{
    public class LeaderboardsPrefab : MonoBehaviour, IEncyclopediaState
    {
        /// <summary>
        /// The two filter toggles this state offers; UpdateView accepts only these two values and
        /// throws for any other.
        /// </summary>
        private readonly EncyclopediaFilterType[] _activeFilterTypes = {EncyclopediaFilterType.LeaderboardsGlobal, EncyclopediaFilterType.LeaderboardsFriends};

        private SteamLeaderboardsIntegration _steamLeaderboardsIntegration;

        private List<EncyclopediaGroup> _activeGroups;

        private ObjectContainer<LeaderboardEntryPrefab> _leaderboardEntriesObjectContainer;
        
        [SerializeField] private Image _leftImage;
        [SerializeField] private TextMeshProUGUI _leftTitle;
        [SerializeField] private TextMeshProUGUI _rightTitle;
        [SerializeField] private GameObject _loadingContainer;
        [SerializeField] private GameObject _viewMyScoreContainer;
        [SerializeField] private Button _viewMyScoreButton;
        [SerializeField] private Transform _entriesContainer;
        [SerializeField] private LeaderboardEntryPrefab _leaderboardEntryPrefab;

        public EncyclopediaModeType Type => EncyclopediaModeType.Leaderboards;
        /// <summary>
        /// Built on first access and cached, so faction availability is read only once for the
        /// lifetime of this component.
        /// </summary>
        public List<EncyclopediaGroup> ActiveGroups => _activeGroups ?? (_activeGroups = GetActiveGroups());
        public EncyclopediaFilterType[] ActiveFilterTypes => _activeFilterTypes;
        public EncyclopediaBookmarkMode StoryBookmarkMode => EncyclopediaBookmarkMode.Disabled;
        public EncyclopediaBookmarkMode ElementsBookmarkMode => EncyclopediaBookmarkMode.Disabled;

        public string LeftPageCountText => string.Empty;
        public string RightPageCountText => string.Empty;

        public bool ShowPageUp => false;
        public bool ShowPageDown => false;

        public bool InactiveFilterSupported => false;

        public IEncyclopediaState Init(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
        {
            // Created only on the first Init, with OnLeaderboardLoaded as its result callback, and
            // reused on every later Init.
            if (_steamLeaderboardsIntegration == null)
            {
                _steamLeaderboardsIntegration = new SteamLeaderboardsIntegration(OnLeaderboardLoaded);
            }

            if (_leaderboardEntriesObjectContainer == null)
            {
                _leaderboardEntriesObjectContainer = new ObjectContainer<LeaderboardEntryPrefab>(transform);
            }

            // Removes the entries left from a previous showing before the new request goes out.
            _leaderboardEntriesObjectContainer.Clear();
            
            gameObject.SetActive(true);
            
            // RequestLeaderboard ends in ShowLoading, so the view shows the loading indicator
            // until OnLeaderboardLoaded runs.
            RequestLeaderboard(groupType, activeFilter);
            
            UpdateView(groupType, activeFilter);

            return this;
        }

        private void Awake()
        {
            _viewMyScoreButton.onClick.AddListener(ViewMyScore);
        }
        
        private void Update()
        {
            // Ticks the Steam integration once per frame; _steamLeaderboardsIntegration is
            // assigned only in Init.
            _steamLeaderboardsIntegration.Update();
        }

        public void HideContent()
        {
            gameObject.SetActive(false);
        }

        public void Back()
        {
            // Back leaves the encyclopedia for the menu scene rather than going to another
            // encyclopedia state.
            SceneMain.SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu);
        }
        
        /// <summary>
        /// This state has no pages: ShowPageUp and ShowPageDown are false and the page count texts
        /// are empty, so these paging members throw.
        /// </summary>
        public void UpdateContent(int doublePageIndex)
        {
            throw new NotSupportedException();
        }

        public void PageUp()
        {
            throw new NotSupportedException();
        }

        public void PageDown()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Headers are set first, then a new request replaces the shown entries with the loading
        /// indicator.
        /// </summary>
        public void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
        {
            UpdateView(groupType, activeFilter);
            
            RequestLeaderboard(groupType, activeFilter);
        }
        
        private void ViewMyScore()
        {
            // The button handler takes no arguments, so the group and filter come from the
            // controller; passing true picks MyScore only while the global filter is active.
            RequestLeaderboard(EncyclopediaController.Instance.CurrentGroupType, EncyclopediaController.Instance.CurrentFilter, true);
        }

        /// <summary>
        /// Called by the integration with the downloaded entries and the range that was asked for;
        /// it always returns 0.
        /// </summary>
        private int OnLeaderboardLoaded(LeaderboardEntry[] leaderboardEntries, LeaderboardRequestRange range)
        {
            _loadingContainer.SetActive(false);

            ShowEntries(leaderboardEntries);

            // The button is shown only for a non-empty global result that does not contain the
            // player. For example, a global list of 20 entries with no current-player flag shows
            // it; a result that includes the player, an empty result, or any Friends or MyScore
            // result hides it.
            var viewMyScoreContainerActive = range == LeaderboardRequestRange.Global && leaderboardEntries.Length > 0 && leaderboardEntries.All(x => !x.IsCurrentPlayer);
                
            _viewMyScoreContainer.SetActive(viewMyScoreContainerActive);

            return 0;
        }

        /// <summary>
        /// Clears the old entries and hides the button so nothing stale stays visible while a
        /// request is pending.
        /// </summary>
        private void ShowLoading()
        {
            _loadingContainer.SetActive(true);
            _leaderboardEntriesObjectContainer.Clear();
            _viewMyScoreContainer.SetActive(false);
        }

        private void ShowEntries(ICollection<LeaderboardEntry> entries)
        {
            // The count is read once; ElementAt fetches the i-th item of the collection.
            for (int i = 0, count = entries.Count; i < count; i++)
            {
                // ActivateItem gets a factory that instantiates _leaderboardEntryPrefab and the
                // parent _entriesContainer; the item it returns is then initialised with this
                // entry.
                _leaderboardEntriesObjectContainer
                    .ActivateItem(() => Instantiate(_leaderboardEntryPrefab), _entriesContainer)
                    .Init(entries.ElementAt(i));
            }
        }

        private void UpdateView(EncyclopediaGroupType groupType, EncyclopediaFilterType encyclopediaFilterType)
        {
            // Faction data is looked up by the group's faction code string and supplies both the
            // left-page image and the title key.
            var fractionModel = GameDataManager.Instance.Fractions[groupType.ToFactionCodeString()];
            
            switch (encyclopediaFilterType)
            {
                case EncyclopediaFilterType.LeaderboardsGlobal:
                    
                    _leftImage.sprite = AssetBundleLoader.GetSprite(fractionModel.LeaderboardsGlobalImage);
                    _rightTitle.text = LocalizationDataManager.Translate("LeaderboardGlobal");
                    
                    break;
                
                case EncyclopediaFilterType.LeaderboardsFriends:
                    
                    _leftImage.sprite = AssetBundleLoader.GetSprite(fractionModel.LeaderboardsFriendsImage);
                    _rightTitle.text = LocalizationDataManager.Translate("LeaderboardFriends");
                    
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException(nameof(encyclopediaFilterType), encyclopediaFilterType, null);
            }

            _leftTitle.text = LocalizationDataManager.Translate(fractionModel.TitleKey);
        }

        /// <summary>
        /// Checks four faction codes in a fixed order: medieval, arabian, slav, asian. Only
        /// available factions are added, each with false, so this order sets the group order and
        /// the list may be empty.
        /// </summary>
        private static List<EncyclopediaGroup> GetActiveGroups()
        {
            var activeGroups = new List<EncyclopediaGroup>();

            if (Bravator.Core.Domain.Environments.GlobalScope.FractionService.IsAvailableFaction("medieval"))
            {
                activeGroups.Add(new EncyclopediaGroup(EncyclopediaGroupType.Medieval, false));
            }

            if (Bravator.Core.Domain.Environments.GlobalScope.FractionService.IsAvailableFaction("arabian"))
            {
                activeGroups.Add(new EncyclopediaGroup(EncyclopediaGroupType.Arabian, false)); 
            }

            if (Bravator.Core.Domain.Environments.GlobalScope.FractionService.IsAvailableFaction("slav"))
            {
                activeGroups.Add(new EncyclopediaGroup(EncyclopediaGroupType.Slav, false));
            }

            if (Bravator.Core.Domain.Environments.GlobalScope.FractionService.IsAvailableFaction("asian"))
            {
                activeGroups.Add(new EncyclopediaGroup(EncyclopediaGroupType.Asian, false));
            }

            return activeGroups;
        }
        
        private void RequestLeaderboard(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter, bool viewMyScore = false)
        {
            // Friends always wins over viewMyScore. For example, friends plus viewMyScore gives
            // Friends; global plus viewMyScore gives MyScore; global alone gives Global.
            var lRange = LeaderboardRequestRange.Global;

            if (activeFilter == EncyclopediaFilterType.LeaderboardsFriends)
            {
                lRange = LeaderboardRequestRange.Friends;
            }
            else if (viewMyScore)
            {
                lRange = LeaderboardRequestRange.MyScore;
            }
            
            // Every range is requested with the same 0 and 19 arguments, together with the numeric
            // faction code.
            var leaderboardRequest = new LeaderboardDownloadRequest(groupType.ToFactionCode(), lRange, 0, 19);
            
            _steamLeaderboardsIntegration.GetLeaderboard(leaderboardRequest);

            // Each request resets the view to loading; OnLeaderboardLoaded undoes this.
            ShowLoading();
        }
    }
}
