using System;
using Vallatec.Skijumper2.Assets.Scripts.Database;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    /// <summary>
    /// A player's longest jump on a hill, with the landing point.
    /// </summary>
    [Serializable]
    public class PersonalHillRecord : DBEntity
    {
        public int HillId { get; set; }
        public int PlayerId { get; set; }
        public double Distance { get; set; }
        public double Speed { get; set; }
        public float x { get; set; }
        public float y { get; set; }
        public float z { get; set; }
    }
}
