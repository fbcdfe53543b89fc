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
        /// True when the item was added, false when the list already held it.
        /// </summary>
        public static bool AddIfNotContaining<T>(this List<T> list, T item)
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
