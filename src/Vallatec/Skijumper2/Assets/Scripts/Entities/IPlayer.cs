/*
 * Declares a stored player: a database entity with a name, country, experience level and points,
 * coin balance, and deletion flag.
 */
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Game.Common;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    public interface IPlayer : IDBEntity
    {
        string Name { get; set;}
        CountryCodes CountryCode { get; set; }
        int ExperienceLevel { get; set; }
        bool IsDeleted { get; set; }
        int Coins { get; set; }
        int ExperiencePoints { get; set; }
    }
}
