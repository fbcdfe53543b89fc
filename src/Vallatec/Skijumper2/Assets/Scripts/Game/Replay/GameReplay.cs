/*
 * Serializable container for one recorded replay. It holds a list of step collections, header data
 * (version, frame rate, date, name, total time in milliseconds) and attached events.
 */
using System;
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    [System.Serializable]
    public class GameReplay : IGameReplay
    {
        public GameReplay()
        {
            // Reserves room for 100 collections up front; the list can still grow beyond that.
            Replay = new List<ReplayStepCollection>(100);
            Date = DateTime.Now;
            TotalTime = 0;
            Version = 1;
            Events = new List<IReplayEvent>();
        }

        public GameReplay(int framesPerSecond) : this()
        {
            // The ushort cast keeps only the low 16 bits of the argument.
            FramesPerSecond = (ushort) framesPerSecond;
        }

        public List<ReplayStepCollection> Replay { get; set; }

        public ushort Version { get; set; }

        public ushort FramesPerSecond { get; set; }

        public DateTime Date { get; set; }

        public string Name { get; set; }

        public int TotalTime { get; set; }

        public List<IReplayEvent> Events { get; set; }

        public override string ToString()
        {
            string value = "Name: " + Name + ", Date: " + Date + ", TotalTime(ms): " + TotalTime +
                           ", CollectionCount: " + Replay.Count;

            // The step count shown belongs to the first collection only, and it is omitted when
            // there are no collections.
            if (Replay.Count > 0)
            {
                value += " steps: " + Replay[0].Count;
            }

            return value;
        }
    }
}
