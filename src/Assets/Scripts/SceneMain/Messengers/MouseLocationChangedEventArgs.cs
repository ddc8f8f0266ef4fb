/*
 * UI event with no payload, signalling that the mouse location changed.
 */
using Bravator.Core.Domain.Messengers;

namespace SceneMain.Messengers
{
    public class MouseLocationChangedEventArgs : IUiEventArgs
    {
        public UiEvent EventCode => UiEvent.MouseLocationChanged;
    }
}
