/*
 * Consumer of enum-coded arguments, contravariant so it also accepts derived argument types.
 */
namespace Bravator.Core.Domain.Messengers
{
    public interface IConsumer<in TEventArgs, TEnum> : IDisposableConsumer
        where TEventArgs : IEventArgs<TEnum>
    {
        void Consume(TEventArgs eventArgs);
    }
}
