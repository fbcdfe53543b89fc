using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;

namespace Vallatec.Skijumper2.Assets.Scripts.Database
{
    /// <summary>
    /// SQLite storage for one entity type. Every write stamps the caller's object: Created and
    /// Modified when unset, a Seed when it has none, and last Checksum = GetHashCode(). Reads do
    /// not check checksums; callers check where it matters. SQLite gives the Id on insert.
    /// </summary>
    public class SecureSQLiteRepository<T> : IRepository<T> where T : class, IDBEntity, new()
    {
        private static readonly Random SeedRandom = new Random();
        private readonly SQLiteConnection connection;

        public SecureSQLiteRepository(IDatabase database)
        {
            connection = database.GetConnection();
            if (connection == null)
            {
                throw new InvalidOperationException("Database " + database.DatabasePath + " is not open");
            }
        }

        private static T Sign(T entity)
        {
            DateTime now = DateTime.Now;
            if (entity.Created == default(DateTime))
            {
                entity.Created = now;
            }
            if (entity.Modified == default(DateTime))
            {
                entity.Modified = now;
            }
            if (entity.Seed == 0)
            {
                lock (SeedRandom)
                {
                    entity.Seed = SeedRandom.Next(1, int.MaxValue);
                }
            }
            entity.Checksum = entity.GetHashCode();
            return entity;
        }

        public int Add(T entity)
        {
            return connection.Insert(Sign(entity));
        }

        public List<T> GetAll()
        {
            return connection.Table<T>().ToList();
        }

        public int AddAll(IEnumerable<T> entities)
        {
            return connection.InsertAll(entities.Select(Sign).ToList());
        }

        public List<T> GetFilteredElements(Expression<Func<T, bool>> filter)
        {
            return connection.Table<T>().Where(filter).ToList();
        }

        public T GetById(string id)
        {
            int key;
            return int.TryParse(id, out key) ? connection.Find<T>(key) : null;
        }

        public int Remove(T entity)
        {
            return connection.Delete(entity);
        }

        public int RemoveFiltered(Expression<Func<T, bool>> filter)
        {
            return connection.Table<T>().Delete(filter);
        }

        public int RemoveAll(IEnumerable<T> entities)
        {
            int count = 0;
            connection.RunInTransaction(() => count = entities.Sum(e => connection.Delete(e)));
            return count;
        }

        public int Update(T entity)
        {
            return connection.Update(Sign(entity));
        }

        /// <summary>
        /// Updates the row with the entity's Id; inserts (with a new Id) when there is none.
        /// </summary>
        public int Upsert(T entity)
        {
            if (entity == null)
            {
                return 0;
            }
            int updated = entity.Id > 0 ? Update(entity) : 0;
            return updated > 0 ? updated : Add(entity);
        }
    }
}
