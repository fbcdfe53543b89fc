/*
 * Gives HillRecord entities a repository whose storage behaviour comes entirely from
 * SecureSQLiteRepository, on the database passed in.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Database.Repositories
{
    using Entities;
    using Game.Helpers;
    using UnityEngine;


    public class HillRecordRepository : SecureSQLiteRepository<HillRecord>, IHillRecordRepository
    {
        public HillRecordRepository(IDatabase database)
            : base(database)
        {
        }
    }
}
