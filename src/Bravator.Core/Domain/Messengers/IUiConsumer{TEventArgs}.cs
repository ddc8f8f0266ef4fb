/*
 * Shorthand for a consumer of UiEvent-coded arguments; it adds no members.
 */
using SceneMain.Messengers;

namespace Bravator.Core.Domain.Messengers
{
    public interface IUiConsumer<in TEventArgs> : IConsumer<TEventArgs, UiEvent>
        where TEventArgs : IEventArgs<UiEvent>
    {
    }
}
