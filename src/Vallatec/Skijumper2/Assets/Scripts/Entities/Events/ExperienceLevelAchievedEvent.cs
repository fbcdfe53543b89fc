/*
 * A pub-sub event that carries the experience level reached, set once in the constructor.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    public class ExperienceLevelAchievedEvent : PubSubEvent
    {
        public ExperienceLevelAchievedEvent(int level)
        {
            Level = level;
        }

        public int Level { get; private set; }
    }
}
