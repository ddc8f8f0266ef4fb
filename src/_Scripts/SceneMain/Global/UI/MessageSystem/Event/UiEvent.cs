/*
 * The events posted through the UI message system, such as ticks, hand card selection, tile hover,
 * draft and rotation, prefab disposal and mouse moves.
 */
namespace SceneMain.Messengers
{
    public enum UiEvent
    {
        /// <summary>
        /// UiTick and UiMissionTick are separate ticks.
        /// </summary>
        UiTick = 0,
        UiMissionTick = 1,
        HandCardSelected = 2,
        HandCardDeselected = 3,
        TilePrefabRotated = 4,
        TileHoverIn = 5,
        TileHoverOut = 6,
        TileDraftIn = 7,
        TileDraftOut = 8,
        PrefabDisposed = 9,
        MouseLocationChanged = 10,
    }
}
