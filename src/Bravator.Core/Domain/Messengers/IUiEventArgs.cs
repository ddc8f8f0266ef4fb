/*
 * Event arguments coded with UiEvent, adding no members of their own.
 */
using SceneMain.Messengers;

namespace Bravator.Core.Domain.Messengers
{
    public interface IUiEventArgs : IEventArgs<UiEvent>
    {
    }
}
