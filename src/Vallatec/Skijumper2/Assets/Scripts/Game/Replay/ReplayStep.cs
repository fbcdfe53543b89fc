using System;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    /// <summary>
    /// One body's position and rotation in one recorded frame; BodyKey names the body.
    /// </summary>
    [Serializable]
    public class ReplayStep
    {
        public ReplayStep()
        {
            Position = new ReplayPosition();
            Rotate = new ReplayRotation();
        }

        public int BodyKey { get; set; }
        public ReplayPosition Position { get; set; }
        public ReplayRotation Rotate { get; set; }
    }
}
