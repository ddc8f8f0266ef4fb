/*
 * Routes enum-coded event arguments to consumers registered per event code. Each code maps,
 * through the subclass's GetIndex, to its own ConsumerCollection, which is created on first
 * registration and kept afterwards. Invoke looks up the collection for the argument's EventCode
 * and delivers only to consumers whose interface matches the argument type.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain.Messengers
{
    public abstract class BaseMessenger<TEnum> where TEnum : struct, Enum
    {
        private readonly Dictionary<int, ConsumerCollection<IDisposableConsumer>> _eventConsumers =
            new Dictionary<int, ConsumerCollection<IDisposableConsumer>>();

        /// <summary>
        /// The cast always succeeds, since IConsumer&lt;TEventArgs, TEnum&gt; extends
        /// IDisposableConsumer.
        /// </summary>
        public void Register<TEventArgs>(TEnum eventEnum, IConsumer<TEventArgs, TEnum> consumer)
            where TEventArgs : IEventArgs<TEnum>
        {
            Register(eventEnum, (IDisposableConsumer) consumer);
        }

        public void Register(TEnum eventEnum, IDisposableConsumer consumer)
        {
            var index = GetIndex(eventEnum);
            if (!_eventConsumers.TryGetValue(index, out var consumers))
            {
                consumers = new ConsumerCollection<IDisposableConsumer>();
                _eventConsumers.Add(index, consumers);
            }

            consumers.Add(consumer);
        }

        /// <summary>
        /// Unknown codes and unregistered consumers are ignored; a collection that becomes empty
        /// stays in the dictionary.
        /// </summary>
        public void Remove(TEnum eventEnum, IDisposableConsumer consumer)
        {
            if (_eventConsumers.TryGetValue(GetIndex(eventEnum), out var consumers))
            {
                consumers.Remove(consumer);
            }
        }

        /// <summary>
        /// Null arguments and codes with no registrations do nothing. Because TEventArgs is
        /// contravariant on IConsumer, a consumer of a base argument type also receives derived
        /// arguments sent under the same code.
        /// </summary>
        public virtual void Invoke<TEventArgs>(TEventArgs eventArgs) where TEventArgs : IEventArgs<TEnum>
        {
            if (eventArgs == null || !_eventConsumers.TryGetValue(GetIndex(eventArgs.EventCode), out var consumers))
            {
                return;
            }

            consumers.Send<IConsumer<TEventArgs, TEnum>>(consumer => consumer.Consume(eventArgs));
        }

        public virtual void ResetCache()
        {
            foreach (var consumers in _eventConsumers.Values)
            {
                consumers.ResetCache();
            }
        }

        protected abstract int GetIndex(TEnum eventEnum);
    }
}
