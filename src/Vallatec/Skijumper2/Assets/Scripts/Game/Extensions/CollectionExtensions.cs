using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>
        /// Adds the item unless the list holds it already; true when it was added.
        /// </summary>
        public static bool AddIfNotContaining<T>(this IList<T> list, T item)
        {
            if (list.Contains(item))
            {
                return false;
            }
            list.Add(item);
            return true;
        }
    }
}
