/*
 * Pub-sub message wrapping a concrete ReplayEvent; unlike ReplayEventInvokeEvent, its payload can
 * be replaced after construction.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events
{
    public class ReplayEventOccurredEvent : PubSubEvent
    {
        public ReplayEventOccurredEvent(ReplayEvent replayEvent)
        {
            ReplayEvent = replayEvent;
        }

        public ReplayEvent ReplayEvent { get; set; }
    }
}
