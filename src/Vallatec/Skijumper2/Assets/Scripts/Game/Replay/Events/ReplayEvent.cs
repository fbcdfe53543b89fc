/*
 * Serializable replay event holding an event identifier and its frame; the parameterless
 * constructor leaves both at zero.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events
{
    [System.Serializable]
    public class ReplayEvent : IReplayEvent
    {
        public ReplayEvent() { }

        public ReplayEvent(int eventId)
        {
            EventId = eventId;
        }

        public int EventId { get; set; }
        public int Frame { get; set; }
    }
}
