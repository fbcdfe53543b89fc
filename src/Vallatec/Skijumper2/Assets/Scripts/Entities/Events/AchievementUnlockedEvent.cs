/*
 * A pub-sub event that carries the id of an unlocked achievement; the id is set once, in the
 * constructor.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    public class AchievementUnlockedEvent : PubSubEvent
    {
        public AchievementUnlockedEvent(string achievementId)
        {
            AchievementId = achievementId;
        }

        public string AchievementId { get; private set; }
    }
}
