using Vallatec.Skijumper2.Assets.Scripts.Database;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    /// <summary>
    /// The longest jump on a hill among this device's players.
    /// </summary>
    public class HillRecord : DBEntity
    {
        public int HillId { get; set; }
        public int PlayerId { get; set; }
        public double Distance { get; set; }
        public double Speed { get; set; }
    }
}
