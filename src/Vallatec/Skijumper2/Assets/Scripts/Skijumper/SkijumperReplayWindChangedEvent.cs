using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    /// <summary>
    /// A wind change in a ski-jumping replay.
    /// </summary>
    public class SkijumperReplayWindChangedEvent : ReplayEvent
    {
        public SkijumperReplayWindChangedEvent(WindData windData) : base((int)SkijumperReplayEvents.WindDirectionChanged)
        {
            WindData = windData;
        }

        public WindData WindData { get; set; }
    }
}
