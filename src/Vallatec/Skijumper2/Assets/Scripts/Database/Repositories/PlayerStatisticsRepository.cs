/*
 * Repository for PlayerStatistics entities; every operation comes from SecureSQLiteRepository,
 * built on the database it is handed.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Database.Repositories
{
using Entities;
	using Game.Helpers;
    using UnityEngine;

    public class PlayerStatisticsRepository : SecureSQLiteRepository<PlayerStatistics>, IPlayerStatisticsRepository
    {
        public PlayerStatisticsRepository(IDatabase database)
            : base(database)
        {
        }
    }
}
