/*
 * Repository for PlayerStatistics entities; it adds nothing to the generic contract.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;

namespace Vallatec.Skijumper2.Assets.Scripts.Database.Repositories
{
    public interface IPlayerStatisticsRepository : IRepository<PlayerStatistics>
    {
    }
}
