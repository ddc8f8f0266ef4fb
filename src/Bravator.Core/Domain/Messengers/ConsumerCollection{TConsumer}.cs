/*
 * Keeps an ordered, duplicate-free list of consumers and a lazily built array snapshot used for
 * sending. Add and Remove keep the list and the _registered set in step and drop the snapshot, and
 * Send rebuilds the snapshot on demand. Handlers can therefore register or remove consumers while
 * a send is running without disturbing the loop. Null consumers are ignored, and a consumer added
 * twice is stored once.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.Domain.Messengers
{
    internal sealed class ConsumerCollection<TConsumer> where TConsumer : class
    {
        private readonly List<TConsumer> _consumers = new List<TConsumer>();
        private readonly HashSet<TConsumer> _registered = new HashSet<TConsumer>(ReferenceEqualityComparer.Instance);
        private TConsumer[] _cache;

        public void Add(TConsumer consumer)
        {
            if (consumer != null && _registered.Add(consumer))
            {
                _consumers.Add(consumer);
                _cache = null;
            }
        }

        public void Remove(TConsumer consumer)
        {
            if (consumer != null && _registered.Remove(consumer))
            {
                _consumers.Remove(consumer);
                _cache = null;
            }
        }

        public void Send<TReceiver>(Action<TReceiver> message) where TReceiver : class
        {
            foreach (var consumer in _cache ??= _consumers.ToArray())
            {
                // Consumers removed during this send are skipped through _registered; consumers
                // added during it are not in this snapshot and are reached from the next send.
                if (consumer is TReceiver receiver && _registered.Contains(consumer)
                    && !(consumer is IDisposableConsumer { IsDisposing: true }))
                {
                    message(receiver);
                }
            }
        }

        public void ResetCache()
        {
            _cache = null;
        }
    }
}
