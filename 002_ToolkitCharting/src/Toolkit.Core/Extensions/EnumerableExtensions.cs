/*
 * Small helpers that run an action on each item, join items between delimiters and read dictionary
 * entries with either a fallback or a required-key error.
 */
namespace Toolkit.Core.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class EnumerableExtensions
    {
        public static void Apply<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        public static string UnparseToString<T>(this IEnumerable<T> items, string start, string end, string separator, Func<T, string> unparse)
        {
            // Uses start and end even when items is empty. For example, [1,2] with "[", "]", ", "
            // gives "[1, 2]", and an empty sequence gives "[]".
            return start + string.Join(separator, items.Select(unparse)) + end;
        }
    }

    public static class DictionaryExtensions
    {
        public static V GetOptional<K, V>(this IDictionary<K, V> dictionary, K key, V defaultValue)
        {
            V value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static V GetRequired<K, V>(this IDictionary<K, V> dictionary, K key, string errorMessage)
        {
            V value;
            if (!dictionary.TryGetValue(key, out value))
            {
                // A null message is replaced by a generated one that names the missing key.
                throw new KeyNotFoundException(errorMessage ?? string.Format("required key '{0}' not found", key));
            }

            return value;
        }
    }
}
