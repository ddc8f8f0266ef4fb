// Stand-in for Unity's collection pools: cleared collections handed out and taken back for reuse.
using System;
using System.Collections.Generic;

namespace UnityEngine.Pool
{
    /// <summary>
    /// Collections come from a stack of released ones and are cleared on release; disposing a
    /// PooledObject releases its collection, so a using block returns it.
    /// </summary>
    public struct PooledObject<T> : IDisposable where T : class
    {
        private readonly T _value;
        private readonly Action<T> _release;

        internal PooledObject(T value, Action<T> release)
        {
            _value = value;
            _release = release;
        }

        public void Dispose()
        {
            _release?.Invoke(_value);
        }
    }

    public class CollectionPool<TCollection, TItem> where TCollection : class, ICollection<TItem>, new()
    {
        private static readonly Stack<TCollection> _free = new Stack<TCollection>();

        public static TCollection Get()
        {
            return _free.Count > 0 ? _free.Pop() : new TCollection();
        }

        public static PooledObject<TCollection> Get(out TCollection value)
        {
            value = Get();
            return new PooledObject<TCollection>(value, Release);
        }

        public static void Release(TCollection toRelease)
        {
            if (toRelease == null || _free.Contains(toRelease))
            {
                return;
            }
            toRelease.Clear();
            _free.Push(toRelease);
        }
    }

    public class ListPool<T> : CollectionPool<List<T>, T>
    {
    }
}
