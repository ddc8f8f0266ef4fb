/*
 * Drives the encyclopedia and leaderboard screens by holding one active IEncyclopediaState and
 * routing every button, bookmark and filter toggle to it. Awake wires the UI listeners and
 * publishes Instance, and OnEnable picks cards or leaderboards from the current scene. Each
 * ChangeStateTo method initialises a page prefab and passes it to ChangeCurrentMode. After each
 * change, UpdateView pulls page texts, arrow flags, visible bookmarks and visible filters back
 * from the state, so the state owns the content and this class owns the shared frame.
 * CurrentGroupType and CurrentFilter live here and are handed to states on init and on every
 * toggle change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SceneEncyclopedia
{
    public class EncyclopediaController : MonoBehaviour
    {
        /// <summary>
        /// Set at the end of Awake, so other code can reach the controller through it only after
        /// this object has awoken.
        /// </summary>
        public static EncyclopediaController Instance;

        /// <summary>
        /// Maps each group to its bookmark so UpdateBookmarks can show only the groups the current
        /// state lists.
        /// </summary>
        private readonly Dictionary<EncyclopediaGroupType, EncyclopediaBookmarkPrefab> _groupBookmarks =
            new Dictionary<EncyclopediaGroupType, EncyclopediaBookmarkPrefab>();

        /// <summary>
        /// Filter toggles by filter type. They are used to show only the state's active filters and
        /// to keep at most one filter checked.
        /// </summary>
        private readonly Dictionary<EncyclopediaFilterType, Toggle> _filterToggles =
            new Dictionary<EncyclopediaFilterType, Toggle>();

        /// <summary>
        /// Null between OnDisable and the next state change; ChangeCurrentMode treats null as
        /// having no screen to hide.
        /// </summary>
        private IEncyclopediaState _currentState;

        [SerializeField] private Button _backToMenuButton;
        [SerializeField] private Button _continueButton;

        [SerializeField] private Button _pageUp;
        [SerializeField] private Button _pageDown;

        [SerializeField] private EncyclopediaBookmarkPrefab _medievalFractionBookmark;
        [SerializeField] private EncyclopediaBookmarkPrefab _arabianFractionBookmark;
        [SerializeField] private EncyclopediaBookmarkPrefab _asianFractionBookmark;
        [SerializeField] private EncyclopediaBookmarkPrefab _slavFractionBookmark;
        [SerializeField] private EncyclopediaBookmarkPrefab _artifactTypeBookmark;
        [SerializeField] private EncyclopediaBookmarkPrefab _neutralTypeBookmark;
        [SerializeField] private EncyclopediaBookmarkPrefab _bravatorTypeBookmark;

        [SerializeField] private Toggle _tileFilterToggle;
        [SerializeField] private Toggle _spellFilterToggle;
        [SerializeField] private Toggle _adviserFilterToggle;

        [SerializeField] private Toggle _leaderboardsGlobalFilter;
        [SerializeField] private Toggle _leaderboardsFriendsFilter;

        [SerializeField] private EncyclopediaBookmarkPrefab _storyModeBookmark;
        [SerializeField] private EncyclopediaBookmarkPrefab _elementsModeBookmark;

        [SerializeField] private TextMeshProUGUI _leftPageCountText;
        [SerializeField] private TextMeshProUGUI _rightPageCountText;

        [SerializeField] private StoryPartDetailsPagesPrefab _storyPartDetailsPagesPrefab;
        [SerializeField] private CardDetailsPagesPrefab _cardDetailsPagesPrefab;
        [SerializeField] private StoryPagesPrefab _storyPagesPrefab;
        [SerializeField] private CardsPagesPrefab _cardsPagesPrefab;
        [SerializeField] private ElementsPagesPrefab _elementsPagesPrefab;

        [SerializeField] private CampaignResultPagesPrefab _campaignResultPagesPrefab;

        [SerializeField] private LeaderboardsPrefab _leaderboardsPrefab;

        public EncyclopediaGroupType CurrentGroupType { get; private set; }
        public EncyclopediaFilterType CurrentFilter { get; private set; }

        #region monobehaviour

        public void Awake()
        {
            _backToMenuButton.onClick.AddListener(BackToMenu_onClick);
            _pageUp.onClick.AddListener(PageUp_onClick);
            _pageDown.onClick.AddListener(PageDown_onClick);

            _groupBookmarks.Add(EncyclopediaGroupType.Medieval, _medievalFractionBookmark);
            _groupBookmarks.Add(EncyclopediaGroupType.Arabian, _arabianFractionBookmark);
            _groupBookmarks.Add(EncyclopediaGroupType.Asian, _asianFractionBookmark);
            _groupBookmarks.Add(EncyclopediaGroupType.Slav, _slavFractionBookmark);
            _groupBookmarks.Add(EncyclopediaGroupType.Neutral, _neutralTypeBookmark);
            _groupBookmarks.Add(EncyclopediaGroupType.Artifact, _artifactTypeBookmark);
            _groupBookmarks.Add(EncyclopediaGroupType.Bravator, _bravatorTypeBookmark);

            // These lambdas ignore the event argument and read isOn from the toggle itself.
            _medievalFractionBookmark.Toggle.onValueChanged.AddListener(a =>
                CardGroupToggleOnChanged(EncyclopediaGroupType.Medieval, _medievalFractionBookmark.Toggle.isOn));

            _arabianFractionBookmark.Toggle.onValueChanged.AddListener(a =>
                CardGroupToggleOnChanged(EncyclopediaGroupType.Arabian, _arabianFractionBookmark.Toggle.isOn));

            _asianFractionBookmark.Toggle.onValueChanged.AddListener(a =>
                CardGroupToggleOnChanged(EncyclopediaGroupType.Asian, _asianFractionBookmark.Toggle.isOn));

            _slavFractionBookmark.Toggle.onValueChanged.AddListener(a =>
                CardGroupToggleOnChanged(EncyclopediaGroupType.Slav, _slavFractionBookmark.Toggle.isOn));

            _neutralTypeBookmark.Toggle.onValueChanged.AddListener(a =>
                CardGroupToggleOnChanged(EncyclopediaGroupType.Neutral, _neutralTypeBookmark.Toggle.isOn));

            _artifactTypeBookmark.Toggle.onValueChanged.AddListener(a =>
                CardGroupToggleOnChanged(EncyclopediaGroupType.Artifact, _artifactTypeBookmark.Toggle.isOn));

            _bravatorTypeBookmark.Toggle.onValueChanged.AddListener(a =>
                CardGroupToggleOnChanged(EncyclopediaGroupType.Bravator, _bravatorTypeBookmark.Toggle.isOn));

            _filterToggles.Add(EncyclopediaFilterType.Tile, _tileFilterToggle);
            _filterToggles.Add(EncyclopediaFilterType.Spell, _spellFilterToggle);
            _filterToggles.Add(EncyclopediaFilterType.Adviser, _adviserFilterToggle);

            _filterToggles.Add(EncyclopediaFilterType.LeaderboardsGlobal, _leaderboardsGlobalFilter);
            _filterToggles.Add(EncyclopediaFilterType.LeaderboardsFriends, _leaderboardsFriendsFilter);

            _tileFilterToggle.onValueChanged.AddListener(a =>
                FilterToggleOnChanged(EncyclopediaFilterType.Tile, _tileFilterToggle.isOn));

            _spellFilterToggle.onValueChanged.AddListener(a =>
                FilterToggleOnChanged(EncyclopediaFilterType.Spell, _spellFilterToggle.isOn));

            _adviserFilterToggle.onValueChanged.AddListener(a =>
                FilterToggleOnChanged(EncyclopediaFilterType.Adviser, _adviserFilterToggle.isOn));

            _leaderboardsGlobalFilter.onValueChanged.AddListener(a =>
                FilterToggleOnChanged(EncyclopediaFilterType.LeaderboardsGlobal, _leaderboardsGlobalFilter.isOn));

            _leaderboardsFriendsFilter.onValueChanged.AddListener(a =>
                FilterToggleOnChanged(EncyclopediaFilterType.LeaderboardsFriends, _leaderboardsFriendsFilter.isOn));

            _storyModeBookmark.Toggle.onValueChanged.AddListener(a =>
                StoryToggleChanged(_storyModeBookmark.Toggle.isOn));

            _elementsModeBookmark.Toggle.onValueChanged.AddListener(a =>
                ElementsToggleChanged(_elementsModeBookmark.Toggle.isOn));

            // The story exclamation is set once here; UpdateView does not refresh it.
            UpdateStoryExclamationMark();

            Instance = this;
        }

        public void OnEnable()
        {
            // Each enable starts on the medieval group. SetIsOnWithoutNotify checks the bookmark
            // without firing CardGroupToggleOnChanged, which would otherwise run before any state
            // exists.
            CurrentGroupType = EncyclopediaGroupType.Medieval;
            _medievalFractionBookmark.Toggle.SetIsOnWithoutNotify(true);

            switch (SceneStateController.CurrentScene)
            {
                case Enums.SceneState.Encyclopedia:
                    CurrentFilter = EncyclopediaFilterType.Undefined;
                    ChangeStateToCards(0);

                    break;
                case Enums.SceneState.Leaderboards:
                    CurrentFilter = EncyclopediaFilterType.LeaderboardsGlobal;
                    _leaderboardsGlobalFilter.SetIsOnWithoutNotify(true);
                    ChangeStateToLeaderboards();

                    break;
                default:
                    // Only the encyclopedia and leaderboard scenes may enable this controller; any
                    // other scene throws.
                    throw new ArgumentOutOfRangeException(
                        $"SceneStateController.CurrentScene = {SceneStateController.CurrentScene}");
            }
        }

        private void OnDisable()
        {
            // Hides the active screen and drops it, so the next OnEnable starts from a fresh
            // state.
            _currentState.HideContent();
            _currentState = null;
        }

        public void ShowCards()
        {
            ChangeStateToCards(0);
        }

        public void ShowCampaignResultPages(CampaignResult result)
        {
            ChangeStateToCampaignResults(result);
        }

        #endregion


        #region ui callbacks

        private void BackToMenu_onClick()
        {
            _currentState.Back();
        }

        private void PageUp_onClick()
        {
            // The state clamps the move itself; UpdateView then re-reads the texts and arrow flags
            // even when nothing changed.
            _currentState.PageUp();
            UpdateView();
        }

        private void PageDown_onClick()
        {
            _currentState.PageDown();
            UpdateView();
        }

        #endregion


        private void UpdateView()
        {
            _leftPageCountText.text = _currentState.LeftPageCountText;
            _rightPageCountText.text = _currentState.RightPageCountText;

            _pageDown.gameObject.SetActive(_currentState.ShowPageDown);
            _pageUp.gameObject.SetActive(_currentState.ShowPageUp);

            UpdateBookmarks();

            // A null ActiveFilterTypes hides every filter toggle, because ?. yields null and null
            // == true is false.
            foreach (var filterToggle in _filterToggles)
                filterToggle.Value.gameObject.SetActive(
                    _currentState.ActiveFilterTypes?.Contains(filterToggle.Key) == true);
        }

        private void FilterToggleOnChanged(EncyclopediaFilterType filter, bool isOn)
        {
            // Turning on a new filter makes it current, tells the state, and unchecks the other
            // toggles without notify so their listeners do not re-enter here. Turning the current
            // filter on again does nothing.
            if (isOn && CurrentFilter != filter)
            {
                CurrentFilter = filter;
                _currentState.FilterToggleChanged(CurrentGroupType, CurrentFilter);

                foreach (var filterToggle in _filterToggles)
                    if (filterToggle.Key != filter)
                        filterToggle.Value.SetIsOnWithoutNotify(false);

                UpdateView();
            }
            else
            {
                // Switching a filter off clears it to Undefined only when the state allows no
                // active filter; otherwise CurrentFilter and the state stay as they were.
                if (!isOn && _currentState.InactiveFilterSupported)
                {
                    CurrentFilter = EncyclopediaFilterType.Undefined;
                    _currentState.FilterToggleChanged(CurrentGroupType, CurrentFilter);

                    UpdateView();
                }
            }
        }

        private void CardGroupToggleOnChanged(EncyclopediaGroupType group, bool isOn)
        {
            // An unchecked bookmark is ignored; only a checked one selects its group.
            if (!isOn) return;

            CurrentGroupType = group;

            // Where an empty filter is allowed, changing group resets the filter and unchecks all
            // filter toggles. Otherwise the current filter carries over to the new group.
            if (_currentState.InactiveFilterSupported)
            {
                CurrentFilter = EncyclopediaFilterType.Undefined;
                foreach (var filterToggle in _filterToggles)
                    filterToggle.Value.SetIsOnWithoutNotify(false);
            }

            _currentState.FilterToggleChanged(CurrentGroupType, CurrentFilter);

            UpdateView();
        }

        #region method for call

        public void ChangeStateToCards(int doublePageIndex)
        {
            // Card pages always open unfiltered at the given spread.
            CurrentFilter = EncyclopediaFilterType.Undefined;
            var newState = _cardsPagesPrefab.Init(doublePageIndex, CurrentGroupType, CurrentFilter);
            ChangeCurrentMode(newState);
        }

        public void ChangeStateToCardDetails(
            string cardCode,
            int doublePageIndex)
        {
            CurrentFilter = EncyclopediaFilterType.Undefined;
            var newState = _cardDetailsPagesPrefab.Init(cardCode, doublePageIndex);
            ChangeCurrentMode(newState);
        }

        public void StoryToggleChanged(bool isOn)
        {
            if (isOn)
            {
                ChangeStateToStory(0);
            }
        }

        public void ElementsToggleChanged(bool isOn)
        {
            if (isOn)
            {
                ChangeStateToElements();
            }
        }

        public void ChangeStateToStory(int doublePageIndex)
        {
            var newState = _storyPagesPrefab.Init(doublePageIndex);
            ChangeCurrentMode(newState);
        }

        public void ChangeStateToStoryPartDetails(string storyPartCode, int doublePageIndex)
        {
            var newState = _storyPartDetailsPagesPrefab.Init(storyPartCode, doublePageIndex);
            ChangeCurrentMode(newState);
        }

        private void ChangeStateToElements()
        {
            var newState = _elementsPagesPrefab.Init();
            ChangeCurrentMode(newState);
        }

        private void ChangeStateToCampaignResults(CampaignResult result)
        {
            var newState = _campaignResultPagesPrefab.Init(_backToMenuButton, _continueButton, result);
            ChangeCurrentMode(newState);
        }

        public void ChangeStateToLeaderboards()
        {
            // Leaderboards receive the current group and filter; OnEnable sets the filter to
            // LeaderboardsGlobal just before calling this.
            var newState = _leaderboardsPrefab.Init(CurrentGroupType, CurrentFilter);
            ChangeCurrentMode(newState);
        }

        #endregion

        private void ChangeCurrentMode(IEncyclopediaState newState)
        {
            // A state with the same Type as the current one is not swapped in, and the view is not
            // refreshed here, although the caller's Init on that state has already run.
            if (_currentState != null && newState.Type == _currentState.Type)
                return;

            // Hiding the old screen first keeps only one screen visible.
            if (_currentState != null)
                _currentState.HideContent();

            _currentState = newState;

            UpdateView();
        }

        #region update methods

        public void UpdateBookmarks()
        {
            // A bookmark is visible only if the state lists its group. Its exclamation mark is
            // updated only then, so a hidden bookmark keeps its old mark.
            foreach (var factionBookmark in _groupBookmarks)
            {
                var available = false;

                // ActiveGroups is read twice per bookmark; for BaseEncyclopediaState each read
                // rebuilds the list.
                if (_currentState.ActiveGroups != null)
                {
                    var group = _currentState.ActiveGroups.FirstOrDefault(x => x.GroupType == factionBookmark.Key);
                    available = group != null;
                    if (available)
                        factionBookmark.Value.SetExclamationMarkVisibility(group.HasExclamation);
                }

                factionBookmark.Value.gameObject.SetActive(available);
            }

            // The story and elements bookmarks show for any mode except Hide.
            _storyModeBookmark.gameObject.SetActive(_currentState.StoryBookmarkMode != EncyclopediaBookmarkMode.Hide);
            _elementsModeBookmark.gameObject.SetActive(_currentState.ElementsBookmarkMode !=
                                                       EncyclopediaBookmarkMode.Hide);
        }

        public void UpdateStoryExclamationMark()
        {
            // The mark shows when the story progress service has any part left to reveal.
            _storyModeBookmark.SetExclamationMarkVisibility(
                GlobalScope.StoryProgressService.SomeItemsNeedsReveal());
        }

        #endregion
    }
}
