/*
 * Repository for PersonalHillRecord entities; adds nothing to SecureSQLiteRepository beyond
 * binding it to that type and database.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Database.Repositories
{
    using Entities;
	using Game.Helpers;
    using UnityEngine;

    public class PersonalHillRecordRepository : SecureSQLiteRepository<PersonalHillRecord>, IPersonalHillRecordRepository
    {
        public PersonalHillRecordRepository(IDatabase database)
            : base(database)
        {
        }
    }
}
