using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper
{
    /// <summary>
    /// A recorded jump with who jumped where, how far and how fast.
    /// </summary>
    [System.Serializable]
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
    }
}
