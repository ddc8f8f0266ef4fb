/*
 * UI event raised under UiEvent.TilePrefabRotated, carrying the TilePrefab that was rotated.
 */
using Bravator.Core.Domain.Messengers;
using SceneMain.Prefabs;

namespace SceneMain.Messengers
{
    public class TilePrefabRotatedEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.TilePrefabRotated;
        public TilePrefab TilePrefab { get; }

        public TilePrefabRotatedEventArgs(TilePrefab tilePrefab)
        {
            TilePrefab = tilePrefab;
        }
    }
}
