/*
 * Enumerates scene states, with Undefined as the zero value ahead of Menu, Main and the rest.
 */
namespace Enums {
    public enum SceneState {
        Undefined,
        Menu,
        SelectLevel,
        Main,
        FractionMenu,
        Logo,
        Loading,
        Encyclopedia,
        Leaderboards
    }
}
