/*
 * UI event raised under UiEvent.TileDraftOut, carrying the TilePrefab involved; it is the
 * counterpart of TileDraftInEventArgs.
 */
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Prefabs;
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class TileDraftOutEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.TileDraftOut;
        public TilePrefab TilePrefab { get; }

        public TileDraftOutEventArgs(TilePrefab tilePrefab)
        {
            TilePrefab = tilePrefab;
        }
    }
}
