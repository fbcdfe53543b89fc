using System;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper
{
    /// <summary>
    /// A recorded jump: whose, on which hill (by name), how far ("123.45m") and how fast.
    /// </summary>
    [Serializable]
    public class SkijumperReplay : GameReplay
    {
        public SkijumperReplay()
        {
        }

        public SkijumperReplay(string player, string hill)
        {
            Player = player;
            Hill = hill;
        }

        public string Player { get; set; }
        public string Hill { get; set; }
        public string Distance { get; set; }
        public string Speed { get; set; }

        public override string ToString()
        {
            return base.ToString() + ", Player: " + Player + ", Hill: " + Hill + ", Distance: " + Distance + ", Speed: " + Speed;
        }
    }
}
