/*
 * Single-event dispatcher: each Invoke reaches the registered IConsumer<TEventArgs> instances in
 * registration order. Duplicates, nulls and disposing consumers are filtered out by the underlying
 * ConsumerCollection.
 */
namespace Bravator.Core.Domain.Messengers
{
    public class HashSetEventHandler<TEventArgs> where TEventArgs : IEventArgs
    {
        private readonly ConsumerCollection<IConsumer<TEventArgs>> _consumers = new ConsumerCollection<IConsumer<TEventArgs>>();

        public void Register(IConsumer<TEventArgs> consumer)
        {
            _consumers.Add(consumer);
        }

        public void Remove(IConsumer<TEventArgs> consumer)
        {
            _consumers.Remove(consumer);
        }

        /// <summary>
        /// With no consumers registered, Invoke does nothing.
        /// </summary>
        public void Invoke(TEventArgs eventArgs)
        {
            _consumers.Send<IConsumer<TEventArgs>>(consumer => consumer.Consume(eventArgs));
        }

        public void ResetCache()
        {
            _consumers.ResetCache();
        }
    }
}
