/*
 * A logic-free serializable holder of eight float values, set by whoever records a wind change and
 * carried in the replay inside a SkijumperReplayWindChangedEvent.
 */
using System;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    /// <summary>
    /// The wind indicator's state when the wind changed, as a replay stores it.
    /// </summary>
    [Serializable]
    public class WindData
    {
        public float CurrentDirection { get; set; }
        public float TargetDirection { get; set; }
        public float WindTime { get; set; }
        public float StepSpeed { get; set; }
        public float WindVariance { get; set; }
        /// <summary>
        /// Scale is kept as two separate components, which ToString joins with a slash.
        /// </summary>
        public float WindScaleX { get; set; }
        public float WindScaleY { get; set; }
        public float LocalEulerZ { get; set; }

        public override string ToString()
        {
            // The wind event's ToString appends this text, so a single log line shows all eight
            // values.
            return "Current: " + CurrentDirection + ", Target: " + TargetDirection + ", Time: " + WindTime + ", Step: " + StepSpeed +
                   ", Variance: " + WindVariance + ", Scale: " + WindScaleX + "/" + WindScaleY + ", EulerZ: " + LocalEulerZ;
        }
    }
}
