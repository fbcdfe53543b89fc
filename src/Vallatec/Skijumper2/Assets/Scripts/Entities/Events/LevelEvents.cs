using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    // Events without data: level flow (LevelManager, Gameplay) and the player's coin balance.
    public class LevelStartedEvent : PubSubEvent { }
    public class LevelCompletedEvent : PubSubEvent { }
    public class LevelNextEvent : PubSubEvent { }
    public class LevelSkippedEvent : PubSubEvent { }
    public class PlayerCoinsUpdatedEvent : PubSubEvent { }
}
