using Vallatec.Skijumper2.Assets.Scripts.Database;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    /// <summary>
    /// The best jump on a hill anywhere; Name is the holder's name.
    /// </summary>
    public class WorldRecord : DBEntity
    {
        public int HillId { get; set; }
        public string Name { get; set; }
        public double Distance { get; set; }
        public double Speed { get; set; }
        public float x { get; set; }
        public float y { get; set; }
        public float z { get; set; }
    }
}
