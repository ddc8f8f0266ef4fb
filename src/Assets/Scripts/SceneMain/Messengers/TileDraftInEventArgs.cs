/*
 * UI event raised under UiEvent.TileDraftIn, carrying the TilePrefab involved;
 * TileDraftOutEventArgs is its counterpart.
 */
using Bravator.Core.Domain.Messengers;
using SceneMain.Prefabs;

namespace SceneMain.Messengers
{
    public class TileDraftInEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.TileDraftIn;
        public TilePrefab TilePrefab { get; }

        public TileDraftInEventArgs(TilePrefab tilePrefab)
        {
            TilePrefab = tilePrefab;
        }
    }
}
