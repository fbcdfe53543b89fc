/*
 * Initialized is -1; the rest count up from 0, so Play is 0 and Recording 8.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    public enum ReplayState
    {
        Initialized = -1,
        Play,
        Stop,
        Pause,
        Rewind,
        Forward,
        FastRewind,
        SlowForward,
        FastForward,
        Recording
    }
}
