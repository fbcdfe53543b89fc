namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    /// <summary>
    /// The wind's state when it changed, as a replay stores it.
    /// </summary>
    public class WindData
    {
        public float CurrentDirection { get; set; }
        public float TargetDirection { get; set; }
        public float WindTime { get; set; }
        public float StepSpeed { get; set; }
        public float WindVariance { get; set; }
        public float WindScaleX { get; set; }
        public float WindScaleY { get; set; }
        public float LocalEulerZ { get; set; }
    }
}
