/*
 * Pub-sub message that carries one replay event to ReplayEventHandler listeners; the wrapped event
 * is set only in the constructor.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events
{
    public class ReplayEventInvokeEvent : PubSubEvent
    {
        public ReplayEventInvokeEvent(IReplayEvent replayEvent)
        {
            ReplayEvent = replayEvent;
        }

        public IReplayEvent ReplayEvent { get; private set; }
    }
}
