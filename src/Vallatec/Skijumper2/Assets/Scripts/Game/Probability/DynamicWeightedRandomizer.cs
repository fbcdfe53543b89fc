/*
 * Weighted random draws over keys added with positive integer weights. Add keeps a running total,
 * so each draw is one pass over the entries in insertion order. A key that is added twice holds
 * both of its weights.
 */
using System;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Probability
{
    /// <summary>
    /// Keys with integer weights; a draw walks the cumulative weights.
    /// </summary>
    public class DynamicWeightedRandomizer<TKey> : IWeightedRandomizer<TKey>
    {
        private readonly List<KeyValuePair<TKey, int>> entries = new List<KeyValuePair<TKey, int>>();
        private readonly Random random = new Random();
        private long totalWeight;

        public void Add(TKey key, int weight)
        {
            // Zero and negative weights are refused, so every stored entry can be drawn and the
            // total is positive once anything has been added.
            if (weight <= 0)
            {
                throw new ArgumentOutOfRangeException("weight", "Weight must be positive");
            }
            entries.Add(new KeyValuePair<TKey, int>(key, weight));
            totalWeight += weight;
        }

        public TKey NextWithReplacement()
        {
            if (totalWeight == 0)
            {
                throw new InvalidOperationException("The randomizer is empty");
            }
            // pick lands in 0..totalWeight-1: with weights 3 and 1, picks 0 to 2 return the first
            // key and pick 3 returns the second.
            long pick = (long)(random.NextDouble() * totalWeight);
            foreach (var entry in entries)
            {
                pick -= entry.Value;
                if (pick < 0)
                {
                    return entry.Key;
                }
            }
            // Reached only when no subtraction took pick below zero; the last key is returned
            // then.
            return entries[entries.Count - 1].Key;
        }
    }
}
