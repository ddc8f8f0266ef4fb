/*
 * Small helpers for null-or-empty checks, array membership, random picks and cyclic rotation of
 * side arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bravator.Core.Common.Extensions
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return collection == null || !collection.Any();
        }

        public static bool ContainsElement<T>(this T[] array, T element)
        {
            return array != null && Array.IndexOf(array, element) >= 0;
        }

        public static T GetRandomElement<T>(this ICollection<T> collection, Random random)
        {
            // random.Next(Count) yields 0 to Count - 1, so every element can be picked. On an
            // empty collection ElementAt throws.
            return collection.ElementAt(random.Next(collection.Count));
        }

        public static T[] RotateSides<T>(this T[] sides, int rotationIndex)
        {
            var length = sides.Length;
            var result = new T[length];
            for (var i = 0; i < length; i++)
            {
                // Element i moves to index i + rotationIndex, wrapped around the length. The
                // second modulo keeps negative rotations in range: with length 4 and rotation -1,
                // index 0 lands at 3.
                result[((i + rotationIndex) % length + length) % length] = sides[i];
            }

            return result;
        }
    }
}
