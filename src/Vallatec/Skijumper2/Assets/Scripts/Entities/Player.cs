/*
 * A stored player profile holding name, country, level, experience points, coins and a deleted
 * flag; ToString gives a one-line summary.
 */
using System;
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Game.Common;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    [Serializable]
    public class Player : DBEntity, IPlayer
    {
        public Player()
        {
            // New players start at level 1, while coins and experience points start at 0.
            ExperienceLevel = 1;
        }

        public string Name { get; set; }
        public CountryCodes CountryCode { get; set; }
        public int ExperienceLevel { get; set; }
        public bool IsDeleted { get; set; }
        public int Coins { get; set; }
        public int ExperiencePoints { get; set; }

        public override string ToString()
        {
            return "Player " + Id + " " + Name + " level " + ExperienceLevel + " (" + ExperiencePoints + " xp), coins " + Coins;
        }
    }
}
