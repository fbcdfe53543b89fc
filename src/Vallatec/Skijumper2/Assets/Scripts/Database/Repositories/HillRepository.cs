/*
 * Repository for Hill entities, inheriting all its behaviour from SecureSQLiteRepository.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Database.Repositories
{
    using Entities;
    
    public class HillRepository : SecureSQLiteRepository<Hill>, IHillRepository
    {
        public HillRepository(IDatabase database)
            : base(database)
        {
        }
    }
}
