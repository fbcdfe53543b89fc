/*
 * Carries through EventManager the coins a player received, with that player's id; both are fixed
 * at construction.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    public class RewardReceivedEvent : PubSubEvent
    {
        public RewardReceivedEvent(int playerId, int coins)
        {
            PlayerId = playerId;
            Coins = coins;
        }

        public int PlayerId { get; private set; }
        public int Coins { get; private set; }
    }
}
