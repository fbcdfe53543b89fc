/*
 * Serializes a replay to a compact bit-packed file and reads it back. Write emits a fixed-width
 * header (version, frame rate, date, name, total time, collection count, steps per collection). It
 * then writes each step's body key and seven sign-and-magnitude floats, and finally writes the
 * bytes to the file. Read consumes the same fields in the same order through PackedBitReader and
 * rebuilds a GameReplay, so any change to field order or bit widths must be made identically in
 * both methods.
 */
using System.IO;
using BitPackerTools;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    public class ReplayBitPacker : IReplayBitPacker
    {

        public void Write(string filename, IGameReplay replay)
        {
            PackedBitWriter p = new PackedBitWriter();
            // Six bits hold 0 to 63, which bounds both the version and the frames-per-second value
            // in this format.
            p.Write(6, replay.Version);
            p.Write(6, replay.FramesPerSecond);

            // Only the calendar date is stored, in 12, 4 and 8 bits; the time of day is dropped,
            // so Read restores midnight.
            p.Write(12,(ushort) replay.Date.Year);
            p.Write(4,(ushort) replay.Date.Month);
            p.Write(8,(ushort) replay.Date.Day);
            
            p.Write(replay.Name);

            p.Write(16,(uint) replay.TotalTime);
            p.Write(16,(uint) replay.Replay.Count);
            // A single step count, taken from the first collection, is written for all
            // collections. Read uses it for every collection, so the file round-trips only when
            // there is at least one collection and every collection is as long as Replay[0].
            p.Write(16,(ushort) replay.Replay[0].Count);

            for (int i = 0; i < replay.Replay.Count; i++)
            {
                var stepCollection = replay.Replay[i];
                for (int j = 0; j < stepCollection.Count; j++)
                {
                    ReplayStep step = stepCollection[j];

                    p.WriteSigned(31, step.BodyKey);

                    // Each component is written as a sign flag followed by its magnitude: for -2.5
                    // the flag is true and CheckNegativeValue turns the value into 2.5. Rotation
                    // goes W first, then X, Y and Z.
                    p.Write(step.Position.X < 0);
                    p.Write(CheckNegativeValue(step.Position.X < 0, step.Position.X));
                    p.Write(step.Position.Y < 0);
                    p.Write(CheckNegativeValue(step.Position.Y < 0, step.Position.Y));
                    p.Write(step.Position.Z < 0);
                    p.Write(CheckNegativeValue(step.Position.Z < 0, step.Position.Z));

                    p.Write(step.Rotate.W < 0);
                    p.Write(CheckNegativeValue(step.Rotate.W < 0, step.Rotate.W));
                    p.Write(step.Rotate.X < 0);
                    p.Write(CheckNegativeValue(step.Rotate.X < 0, step.Rotate.X));
                    p.Write(step.Rotate.Y < 0);
                    p.Write(CheckNegativeValue(step.Rotate.Y < 0, step.Rotate.Y));
                    p.Write(step.Rotate.Z < 0);
                    p.Write(CheckNegativeValue(step.Rotate.Z < 0, step.Rotate.Z));
                }
            }

            byte[] pBytes = p.ToArray();

            // FileMode.Create replaces any existing file of the same name.
            using (var stream = new FileStream(filename, FileMode.Create))
            {
                stream.Write(pBytes, 0, pBytes.Length);
            }
        }

        public IGameReplay Read(string filename)
        {
            byte[] readFile = FileHelper.Read(filename);

            // Events stays the empty list created by the GameReplay constructor, because the
            // format carries no events.
            GameReplay gameReplay = new GameReplay();

            PackedBitReader r = new PackedBitReader(readFile);

            ushort version;
            r.TryRead(6, out version);
            gameReplay.Version = version;

            ushort frames;
            r.TryRead(6, out frames);
            gameReplay.FramesPerSecond = frames;

            ushort dateYear;
            r.TryRead(12, out dateYear);

            ushort dateMonth;
            r.TryRead(4, out dateMonth);

            ushort dateDay;
            r.TryRead(8, out dateDay);

            gameReplay.Date = new System.DateTime(dateYear, dateMonth, dateDay);

            string name;
            r.TryRead(out name);
            gameReplay.Name = name;

            uint totalTime;
            r.TryRead(16, out totalTime);
            gameReplay.TotalTime = (int) totalTime;

            uint collectionCount;
            r.TryRead(16, out collectionCount);

            uint count;
            r.TryRead(16, out count);

            bool internalSuccess = false;
            for (int i = 0; i < collectionCount; i++)
            {
                ReplayStepCollection replayStepCollection = new ReplayStepCollection();
                for (int j = 0; j < count; j++)
                {
                    ReplayStep replayStep = new ReplayStep();

                    int bodyKey;
                    // If the body key cannot be read, BodyKey keeps its default value.
                    internalSuccess = r.TryReadSigned(31, out bodyKey);
                    if (internalSuccess)
                    {
                        replayStep.BodyKey = bodyKey;
                    }

                    bool negative = false;
                    float floatValue;
                    // Each pair reads a sign flag and then a magnitude, and CheckNegativeValue
                    // reapplies the sign: true with 2.5 gives -2.5.
                    r.TryRead(out negative);
                    r.TryRead(out floatValue);
                    replayStep.Position.X = CheckNegativeValue(negative, floatValue);
                    r.TryRead(out negative);
                    r.TryRead(out floatValue);
                    replayStep.Position.Y = CheckNegativeValue(negative, floatValue);
                    r.TryRead(out negative);
                    r.TryRead(out floatValue);
                    replayStep.Position.Z = CheckNegativeValue(negative, floatValue);

                    r.TryRead(out negative);
                    r.TryRead(out floatValue);
                    replayStep.Rotate.W = CheckNegativeValue(negative, floatValue);
                    r.TryRead(out negative);
                    r.TryRead(out floatValue);
                    replayStep.Rotate.X = CheckNegativeValue(negative, floatValue);
                    r.TryRead(out negative);
                    r.TryRead(out floatValue);
                    replayStep.Rotate.Y = CheckNegativeValue(negative, floatValue);
                    r.TryRead(out negative);
                    r.TryRead(out floatValue);
                    replayStep.Rotate.Z = CheckNegativeValue(negative, floatValue);

                    replayStepCollection.Add(replayStep);
                }

                gameReplay.Replay.Add(replayStepCollection);
            }

            return gameReplay;
        }

        /// <summary>
        /// Negates the value when the flag is set, so the same helper strips the sign on write
        /// (flag true, -3 gives 3) and restores it on read; the double is narrowed to float.
        /// </summary>
        private float CheckNegativeValue(bool negative, double floatValue)
        {
            if (negative)
            {
                return (float) floatValue * -1;
            }

            return (float) floatValue;
        }
    }
}
