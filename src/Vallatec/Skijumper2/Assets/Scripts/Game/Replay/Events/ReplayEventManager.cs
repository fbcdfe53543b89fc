/*
 * Abstract handler that records replay events in order and keeps a cursor over them. AddEvent
 * stores an event and moves the cursor, and UpdateIndexes derives CurrentEvent and PreviousEvent
 * from that index. It inherits the ReplayEventInvokeEvent subscription from ReplayEventHandler.
 */
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Game.Extensions;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events
{
    public abstract class ReplayEventManager : ReplayEventHandler
    {
        private readonly List<IReplayEvent> replayEvents;
        private readonly List<IReplayEvent> futureEvents;
        private readonly List<IReplayEvent> pastEvents;

        public ReplayEventManager()
        {
            replayEvents = new List<IReplayEvent>();
            futureEvents = new List<IReplayEvent>();
            pastEvents = new List<IReplayEvent>();
        }

        public int CurrentEventIndex { get; private set; }
        public IReplayEvent CurrentEvent { get; private set; }
        public IReplayEvent PreviousEvent { get; private set; }

        protected void AddEvent(IReplayEvent replayEvent)
        {
            // When AddIfNotContaining reports success, the cursor moves to the event's position as
            // found by IndexOf; otherwise it falls back to the last stored entry.
            if (replayEvents.AddIfNotContaining(replayEvent))
            {
                CurrentEventIndex = replayEvents.IndexOf(replayEvent);
                UpdateIndexes(CurrentEventIndex);
            }
            else
            {
                CurrentEventIndex = replayEvents.Count - 1;
                UpdateIndexes(CurrentEventIndex);
            }
        }

        private void UpdateIndexes(int currentEventIndex)
        {
            // Index 0 has no predecessor, so PreviousEvent is cleared; for index 2, PreviousEvent
            // becomes entry 1 and CurrentEvent becomes entry 2.
            if (currentEventIndex == 0)
            {
                PreviousEvent = null;
            }
            else
            {
                PreviousEvent = replayEvents[currentEventIndex - 1];
            }

            CurrentEvent = replayEvents[currentEventIndex];
        }
    }
}
