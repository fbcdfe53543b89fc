/*
 * Replay event kinds; WindDirectionChanged is the only member, value 0.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    public enum SkijumperReplayEvents
    {
        WindDirectionChanged
    }
}
