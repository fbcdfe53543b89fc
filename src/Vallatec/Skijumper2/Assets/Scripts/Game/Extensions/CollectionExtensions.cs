using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
