/*
 * Serializes a ski-jump replay into a compact bit-packed file and rebuilds it from one. Write
 * emits the header strings, small fixed-width numbers, the date and name, then a grid of steps by
 * bodies (each a key, a position and a rotation), then the events, and saves the bytes only after
 * everything is packed. Read consumes the same fields in the same order and widths, so any change
 * to one side must be mirrored in the other. Every float goes out as a sign bit followed by its
 * magnitude, split and rejoined by CheckNegativeValue. Wind-change events are the only event kind
 * either side encodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BitPackerTools;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
  /// <summary>
  /// Stateless: each call builds its own writer or reader, so one instance can serve both
  /// directions.
  /// </summary>
  public class SkijumperReplayBitPacker : IReplayBitPacker
  {
    public void Write(string filename, IGameReplay replay)
    {
      // The argument must be a SkijumperReplay, because every field below is read straight from
      // the cast result.
      SkijumperReplay skijumperReplay = replay as SkijumperReplay;
      PackedBitWriter writer = new PackedBitWriter();
      writer.Write(skijumperReplay.Player);
      writer.Write(skijumperReplay.Hill);
      writer.Write(skijumperReplay.Distance);
      writer.Write(skijumperReplay.Speed);
      // Six bits hold 0–63, and the reader uses the same width for Version and FramesPerSecond.
      writer.Write(6, skijumperReplay.Version);
      writer.Write(6, skijumperReplay.FramesPerSecond);
      Debug.Log("wrote fps: " + skijumperReplay.FramesPerSecond);
      // Year, month and day take 12, 4 and 8 bits (up to 4095, 15 and 255); Read rebuilds a
      // DateTime from exactly these.
      writer.Write(12, (ushort) skijumperReplay.Date.Year);
      writer.Write(4, (ushort) skijumperReplay.Date.Month);
      writer.Write(8, (ushort) skijumperReplay.Date.Day);
      writer.Write(skijumperReplay.Name);
      writer.Write(16, (uint) skijumperReplay.TotalTime);
      // Read loops over this count times the body count below, so it needs both before any step
      // data.
      writer.Write(16, (uint) skijumperReplay.Replay.Count); //steps
      // Only the first step's size is stored, so every step must hold the same number of bodies,
      // and there must be at least one step.
      writer.Write(16, (ushort) skijumperReplay.Replay[0].Count);
      foreach (ReplayStepCollection step in skijumperReplay.Replay)
      {
        foreach (ReplayStep replayStep in step)
        {
          // Each body record is a 31-bit signed key, then seven sign-and-magnitude floats in the
          // order position X, Y, Z, then rotation W, X, Y, Z.
          writer.WriteSigned(31, replayStep.BodyKey);
          writer.Write(replayStep.Position.X < 0);
          // Given the flag true, CheckNegativeValue negates the value, so a negative component
          // goes out as its magnitude: -2.5 becomes flag true plus 2.5.
          writer.Write(CheckNegativeValue(replayStep.Position.X < 0, replayStep.Position.X));
          writer.Write(replayStep.Position.Y < 0);
          writer.Write(CheckNegativeValue(replayStep.Position.Y < 0, replayStep.Position.Y));
          writer.Write(replayStep.Position.Z < 0);
          writer.Write(CheckNegativeValue(replayStep.Position.Z < 0, replayStep.Position.Z));
          writer.Write(replayStep.Rotate.W < 0);
          writer.Write(CheckNegativeValue(replayStep.Rotate.W < 0, replayStep.Rotate.W));
          writer.Write(replayStep.Rotate.X < 0);
          writer.Write(CheckNegativeValue(replayStep.Rotate.X < 0, replayStep.Rotate.X));
          writer.Write(replayStep.Rotate.Y < 0);
          writer.Write(CheckNegativeValue(replayStep.Rotate.Y < 0, replayStep.Rotate.Y));
          writer.Write(replayStep.Rotate.Z < 0);
          writer.Write(CheckNegativeValue(replayStep.Rotate.Z < 0, replayStep.Rotate.Z));
        }
      }

      writer.Write(16, (uint) skijumperReplay.Events.Count); //replayEvents
      Debug.Log("Wrote " + skijumperReplay.Events.Count + " events");
      foreach (IReplayEvent replayEvent in skijumperReplay.Events)
      {
        // Read only decodes id 0 into a wind-change payload; for any other id it logs and reads no
        // payload.
        writer.Write(16, (uint) replayEvent.EventId);
        writer.Write(16, (uint) replayEvent.Frame);
        // ToArray copies the whole buffer on each event, only to log its size.
        Debug.Log("Size before event frame: " + writer.ToArray().Length);

        if (replayEvent is SkijumperReplayWindChangedEvent)
        {
          SkijumperReplayWindChangedEvent skijumperReplayWind = replayEvent as SkijumperReplayWindChangedEvent;
          WriteReplayWindData(writer, ref skijumperReplayWind);
          Debug.Log("Wrote: " + skijumperReplayWind.ToString());
        }
        else
        {
          // Throwing here happens before the FileStream is opened, so an unsupported event leaves
          // no file behind.
          throw new Exception("Unknown replay event");
        }
      }

      byte[] buffer = writer.ToArray();
      // CreateNew throws if the file already exists, so an earlier replay is never overwritten.
      using (FileStream fs = new FileStream(filename, FileMode.CreateNew))
      {
       fs.Write(buffer, 0, buffer.Length);
      }
    }

    public IGameReplay Read(string filename)
    {
      byte[] bytes = FileHelper.Read(filename);
      SkijumperReplay replay = new SkijumperReplay();
      Debug.Log("Read replay of size " + bytes.Length + " bytes");
      // Fields come out strictly in Write's order; a width or order mismatch shifts every later
      // read.
      PackedBitReader reader = new PackedBitReader(bytes);


      string value;
      reader.TryRead(out value);
      replay.Player = value;

      reader.TryRead(out value);
      replay.Hill = value;

      reader.TryRead(out value);
      replay.Distance = value;

      reader.TryRead(out value);
      replay.Speed = value;

      ushort uValue;
      reader.TryRead(6, out uValue);
      replay.Version = uValue;

      reader.TryRead(6, out uValue);
      replay.FramesPerSecond = uValue;
      Debug.Log("read fps: " + replay.FramesPerSecond);

      ushort year, month, day;
      reader.TryRead(12, out year);
      reader.TryRead(4, out month);
      reader.TryRead(8, out day);
      // The DateTime constructor throws ArgumentOutOfRangeException if the stored month or day is
      // invalid, for example month 0.
      replay.Date = new DateTime(year, month, day);

      reader.TryRead(out value);
      replay.Name = value;

      uint totalTime;
      reader.TryRead(16, out totalTime);
      replay.TotalTime = (int) totalTime; //totalTime

      uint steps;
      reader.TryRead(16, out steps); //steps

      uint bodies;
      reader.TryRead(16, out bodies); //bodies
      bool bodyKeyRead = false;

      for (int i = 0; i < steps; i++)
      {
        ReplayStepCollection replayStep = new ReplayStepCollection();
        for (int j = 0; j < bodies; j++)
        {
          ReplayStep step = new ReplayStep();
          int bodyKey;
          // The key is assigned only when the read succeeds; otherwise the step keeps the key it
          // was created with.
          bodyKeyRead = reader.TryReadSigned(31, out bodyKey);
          if (bodyKeyRead == true)
            step.BodyKey = bodyKey;

          float val; bool neg = false;
          // Each component is a sign flag and then a magnitude; CheckNegativeValue turns flag true
          // and 2.5 back into -2.5.
          reader.TryRead(out neg);
          reader.TryRead(out val);
          step.Position.X = CheckNegativeValue(neg, val);
          reader.TryRead(out neg);
          reader.TryRead(out val);
          step.Position.Y = CheckNegativeValue(neg, val);
          reader.TryRead(out neg);
          reader.TryRead(out val);
          step.Position.Z = CheckNegativeValue(neg, val);

          reader.TryRead(out neg);
          reader.TryRead(out val);
          step.Rotate.W = CheckNegativeValue(neg, val);
          reader.TryRead(out neg);
          reader.TryRead(out val);
          step.Rotate.X = CheckNegativeValue(neg, val);
          reader.TryRead(out neg);
          reader.TryRead(out val);
          step.Rotate.Y = CheckNegativeValue(neg, val);
          reader.TryRead(out neg);
          reader.TryRead(out val);
          step.Rotate.Z = CheckNegativeValue(neg, val);

          replayStep.Add(step);
        }

        replay.Replay.Add(replayStep);
      }

      uint eventCount;
      reader.TryRead(16, out eventCount); //eventCount
      Debug.Log("Read " + eventCount + " events");
      // The list is pre-sized from the stored count.
      replay.Events = new List<IReplayEvent>((int) eventCount);
      for (int i = 0; i < eventCount; i++)
      {
        uint eventId;
        reader.TryRead(16, out eventId);
        Debug.Log("Read eventId: " + eventId);
        uint frame;
        reader.TryRead(16, out frame);
        Debug.Log("Read frame: " + frame);
        switch (eventId)
        {
            case 0:
              Debug.Log("Reading wind data");
              WindData data = ReadWindDirectionData(reader);
              
              // The frame travels as a 16-bit unsigned value and is cast back to int here.
              SkijumperReplayWindChangedEvent windData = new SkijumperReplayWindChangedEvent(data){Frame = (int) frame};
              Debug.Log("Read winddata: " + windData.ToString());
              replay.Events.Add(windData);
              continue;

            default:
              Debug.LogError("Unknown eventId " + eventId);
              continue;
        }
      }
            
      return replay;
    }

    /// <summary>
    /// Writes eight wind fields as sign-and-magnitude pairs in the fixed order that
    /// ReadWindDirectionData reads them back.
    /// </summary>
    private void WriteReplayWindData(PackedBitWriter writer, ref SkijumperReplayWindChangedEvent skijumperReplayWind)
    {
      writer.Write(skijumperReplayWind.WindData.CurrentDirection < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.CurrentDirection < 0,
        skijumperReplayWind.WindData.CurrentDirection));
      writer.Write(skijumperReplayWind.WindData.StepSpeed < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.StepSpeed < 0,
        skijumperReplayWind.WindData.StepSpeed));
      writer.Write(skijumperReplayWind.WindData.TargetDirection < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.TargetDirection < 0,
        skijumperReplayWind.WindData.TargetDirection));
      writer.Write(skijumperReplayWind.WindData.WindTime < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.WindTime < 0,
        skijumperReplayWind.WindData.WindTime));
      writer.Write(skijumperReplayWind.WindData.WindVariance < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.WindVariance < 0,
        skijumperReplayWind.WindData.WindVariance));
      writer.Write(skijumperReplayWind.WindData.WindScaleX < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.WindScaleX < 0,
        skijumperReplayWind.WindData.WindScaleX));
      writer.Write(skijumperReplayWind.WindData.WindScaleY < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.WindScaleY < 0,
        skijumperReplayWind.WindData.WindScaleY));
      writer.Write(skijumperReplayWind.WindData.LocalEulerZ < 0);
      writer.Write(CheckNegativeValue(skijumperReplayWind.WindData.LocalEulerZ < 0,
        skijumperReplayWind.WindData.LocalEulerZ));
    }
    
    /// <summary>
    /// Reads the eight wind fields in WriteReplayWindData's order, restoring each sign from its
    /// flag.
    /// </summary>
    private WindData ReadWindDirectionData(PackedBitReader reader)
    {
      WindData data = new WindData();
      float val; bool neg = false;
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.CurrentDirection = CheckNegativeValue(neg, val);
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.StepSpeed = CheckNegativeValue(neg, val);
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.TargetDirection = CheckNegativeValue(neg, val);
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.WindTime = CheckNegativeValue(neg, val);
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.WindVariance = CheckNegativeValue(neg, val);
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.WindScaleX = CheckNegativeValue(neg, val);
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.WindScaleY = CheckNegativeValue(neg, val);
      reader.TryRead(out neg);
      reader.TryRead(out val);
      data.LocalEulerZ = CheckNegativeValue(neg, val);
      return data;
    }
    
    /// <summary>
    /// Workaround because BitPacker gets value wrong in negative numbers
    /// </summary>
    private float CheckNegativeValue(bool negative, double floatValue)
    {
      // The same helper serves both directions: on write it turns a negative value into its
      // magnitude, and on read it restores the sign. Zero is not negative, so it always passes
      // through unchanged.
      if (negative)
      {
        return ((float) floatValue) * -1;
      }

      return (float) floatValue;
    }
  }
}
