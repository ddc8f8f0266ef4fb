/*
 * Contract that each encyclopedia screen mode implements. Each state tells the shared view what to
 * draw: the active groups, the filters, the two bookmark modes, the page-count texts and the
 * paging arrows. It also handles the actions the view passes on: paging, filter toggles, going
 * back and hiding content. The mode enum names the possible states, and the group enum is the key
 * that filter toggles are reported against.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace SceneEncyclopedia
{
    public interface IEncyclopediaState
    {
        EncyclopediaModeType Type { get; }
        List<EncyclopediaGroup> ActiveGroups { get; }
        EncyclopediaFilterType[] ActiveFilterTypes { get; }
        EncyclopediaBookmarkMode StoryBookmarkMode { get; }
        EncyclopediaBookmarkMode ElementsBookmarkMode { get; }
        string LeftPageCountText { get; }
        string RightPageCountText { get; }
        bool ShowPageUp { get; }
        bool ShowPageDown { get; }
        /// <summary>
        /// Tells the view whether filters for this state may show an inactive choice.
        /// </summary>
        bool InactiveFilterSupported { get; }
        void HideContent();
        void PageUp();
        void PageDown();
        /// <summary>
        /// Reports which filter was picked for one group, so each group's filter can change on its
        /// own.
        /// </summary>
        void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter);
        void Back();
    }

    public enum EncyclopediaGroupType
    {
        /// <summary>
        /// Undefined is 0, so a field of this enum that is never assigned reads as Undefined.
        /// </summary>
        Undefined = 0,
        Medieval = 1,
        Arabian = 2,
        Asian = 3,
        Slav = 4,
        Neutral = 5,
        Artifact = 6,
        Bravator = 7,
        Durandal = 8
    }

    public enum EncyclopediaModeType
    {
        Cards = 0,
        Story = 1,
        StoryPartDetails = 2,
        CardDetails = 3,
        Elements = 4,
        CampaignResult = 5,
        Leaderboards = 6
    }
}
