/*
 * UI event raised under UiEvent.TileHoverOut, carrying the TilePrefab the pointer left.
 */
using Bravator.Core.Domain.Messengers;
using SceneMain.Prefabs;

namespace SceneMain.Messengers
{
    public class TileHoverOutEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.TileHoverOut;
        public TilePrefab TilePrefab { get; }

        public TileHoverOutEventArgs(TilePrefab tilePrefab)
        {
            TilePrefab = tilePrefab;
        }
    }
}
