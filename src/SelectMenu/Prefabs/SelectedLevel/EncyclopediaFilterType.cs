/*
 * Two encyclopedia enums: filter types, including the leaderboard views, and bookmark display
 * modes, starting at Undefined and Disabled respectively.
 */
namespace SceneEncyclopedia {
    public enum EncyclopediaFilterType {
        Undefined,
        Spell,
        Tile,
        Adviser,
        LeaderboardsGlobal,
        LeaderboardsFriends,
    }
    public enum EncyclopediaBookmarkMode {
        Disabled,
        Enabled,
        EnabledWithExclamationMark,
        Hide,
    }
}
