/*
 * Compares entities by Id. The same reference, or two non-null entities with equal Ids, counts as
 * equal; null matches only null and hashes to 0.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.EqualityComparers
{
    public class EntityEqualityComparer<T> : IEqualityComparer<T> where T : IEntity
    {
        public bool Equals(T x, T y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            return x != null && y != null && x.Id == y.Id;
        }

        public int GetHashCode(T obj)
        {
            return obj == null ? 0 : obj.Id.GetHashCode();
        }
    }
}
