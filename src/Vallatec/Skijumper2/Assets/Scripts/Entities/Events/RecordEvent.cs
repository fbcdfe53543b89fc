using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Events
{
    /// <summary>
    /// Base of the record events; Distance is in metres.
    /// </summary>
    public abstract class RecordEvent : PubSubEvent
    {
        public float Distance { get; protected set; }
    }
}
