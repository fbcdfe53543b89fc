/*
 * Binds SecureSQLiteRepository to WorldRecord entities on the given database; it defines no
 * members beyond the constructor.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Database.Repositories
{
using Entities;
	using Game.Helpers;
    using UnityEngine;

    public class WorldRecordRepository : SecureSQLiteRepository<WorldRecord>, IWorldRecordRepository
    {
        public WorldRecordRepository(IDatabase database)
            : base(database)
        {
        }
    }
}
