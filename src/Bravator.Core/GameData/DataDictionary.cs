/*
 * Dictionary for game data keyed by code, built from a sequence with a key selector. Lookups treat
 * a null code as absent. GetItem throws KeyNotFoundException naming the value type, while
 * TryGetItem and HasItem return false instead of passing null to the base dictionary.
 */
using System;
using System.Collections.Generic;

namespace Bravator.Core.GameData
{
    public class DataDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public static DataDictionary<TKey, TValue> Create(IEnumerable<TValue> items, Func<TValue, TKey> keySelector)
        {
            var result = new DataDictionary<TKey, TValue>();
            // A null source gives an empty dictionary.
            if (items == null)
            {
                return result;
            }

            foreach (var item in items)
            {
                var key = keySelector(item);
                // A duplicate key throws ArgumentException naming the value type and the key, so
                // an earlier item is never silently replaced.
                if (result.ContainsKey(key))
                {
                    throw new ArgumentException($"Duplicate {typeof(TValue).Name} code '{key}'");
                }

                result.Add(key, item);
            }

            return result;
        }

        public TValue GetItem(TKey code)
        {
            if (code == null || !TryGetValue(code, out var item))
            {
                throw new KeyNotFoundException($"{typeof(TValue).Name} with code '{code}' is not found");
            }

            return item;
        }

        public bool TryGetItem(TKey code, out TValue item)
        {
            if (code == null)
            {
                item = default;
                return false;
            }

            return TryGetValue(code, out item);
        }

        public bool HasItem(TKey code)
        {
            return code != null && ContainsKey(code);
        }
    }
}
