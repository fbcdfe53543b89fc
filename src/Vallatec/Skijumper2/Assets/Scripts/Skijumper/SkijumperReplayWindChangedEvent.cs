using System;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    /// <summary>
    /// A wind change recorded in a replay, under the wind event id.
    /// </summary>
    [Serializable]
    public class SkijumperReplayWindChangedEvent : ReplayEvent
    {
        public SkijumperReplayWindChangedEvent(WindData data) : base((int)SkijumperReplayEvents.WindDirectionChanged)
        {
            WindData = data;
        }

        public WindData WindData { get; private set; }

        public override string ToString()
        {
            return "Wind changed at frame " + Frame + ": " + WindData;
        }
    }
}
