/*
 * Consumer of uncoded event arguments, the kind HashSetEventHandler dispatches to.
 */
namespace Bravator.Core.Domain.Messengers
{
    public interface IConsumer<in TEventArgs> : IDisposableConsumer
        where TEventArgs : IEventArgs
    {
        void Consume(TEventArgs eventArgs);
    }
}
