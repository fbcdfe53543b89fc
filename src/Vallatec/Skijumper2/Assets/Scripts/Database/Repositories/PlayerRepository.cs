/*
 * Binds SecureSQLiteRepository to Player entities on the given database, adding no behaviour of
 * its own.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Database.Repositories
{
using Entities;
using Game.Helpers;
using UnityEngine;

    public class PlayerRepository : SecureSQLiteRepository<Player>, IPlayerRepository
    {
        public PlayerRepository(IDatabase database)
            : base(database)
        {
        }
    }
}
