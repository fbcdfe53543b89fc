/*
 * Contract for one recorded replay: name, date, per-frame step collections, separate frame-stamped
 * events, total time, a format version and the recording frame rate.
 */
using System;
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    public interface IGameReplay
    {
        DateTime Date { get; set; }
        string Name { get; set; }
        List<ReplayStepCollection> Replay { get; set; }
        int TotalTime { get; set; }
        /// <summary>
        /// Version and FramesPerSecond are ushort, so each stays within 0 to 65535.
        /// </summary>
        ushort Version { get; set; }
        ushort FramesPerSecond { get; set; }
        List<IReplayEvent> Events { get; set; }
    }
}
