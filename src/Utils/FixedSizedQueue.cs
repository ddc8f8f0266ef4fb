/*
 * Keeps only the newest items, up to Limit. Each Enqueue adds the item, then drops the oldest
 * under a lock until the count is within the limit, so with a limit of 3, four enqueues leave the
 * last three. Count filters the current contents with a predicate.
 */
using System.Collections.Concurrent;
using System.Linq;

namespace Utils
{
    public class FixedSizedQueue<T>
    {
        private readonly ConcurrentQueue<T> q = new ConcurrentQueue<T>();

        private int Limit { get; set; }

        public FixedSizedQueue(int limit)
        {
            Limit = limit;
        }

        private readonly object lockObject = new ();

        public void Enqueue(T obj)
        {
            q.Enqueue(obj);
            lock (lockObject)
            {
                T overflow;
                while (q.Count > Limit && q.TryDequeue(out overflow)) ;
            }
        }

        public int Count(System.Func<T, bool> predicate) => q.Count(predicate);
    }
}
