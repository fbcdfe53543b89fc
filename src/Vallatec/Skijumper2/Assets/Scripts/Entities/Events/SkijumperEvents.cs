using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    // Events without data from the jumper and its scene.
    public class SkijumperStartEvent : PubSubEvent { }
    public class SkijumperJumpEvent : PubSubEvent { }
    public class SkijumperDNSEvent : PubSubEvent { }
    public class SkijumperInstantiatedEvent : PubSubEvent { }
    public class ShowSkipButtonEvent : PubSubEvent { }
}
