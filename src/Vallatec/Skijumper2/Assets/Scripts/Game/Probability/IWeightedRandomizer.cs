namespace Vallatec.Skijumper2.Assets.Scripts.Game.Probability
{
    public interface IWeightedRandomizer<TKey>
    {
        void Add(TKey key, int weight);
        /// <summary>
        /// Draws a key with a chance proportional to its weight; the key stays in the set.
        /// </summary>
        TKey NextWithReplacement();
    }
}
