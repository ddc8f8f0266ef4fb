/*
 * UI event raised under UiEvent.TileHoverIn, carrying the hovered TilePrefab;
 * TileHoverOutEventArgs is its counterpart.
 */
using Bravator.Core.Domain.Messengers;
using SceneMain.Prefabs;

namespace SceneMain.Messengers
{
    public class TileHoverInEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.TileHoverIn;
        public TilePrefab TilePrefab { get; }

        public TileHoverInEventArgs(TilePrefab tilePrefab)
        {
            TilePrefab = tilePrefab;
        }
    }
}
