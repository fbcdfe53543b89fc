/*
 * Declares generic storage over one entity type: add, update and upsert, removal by instance, list
 * or expression filter, and reads of all, filtered or by id. Writes return an int.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Vallatec.Skijumper2.Assets.Scripts.Database
{
    public interface IRepository<T> where T : class
    {
        int Add(T entity);
        List<T> GetAll();
        int AddAll(IEnumerable<T> entities);
        List<T> GetFilteredElements(Expression<Func<T, bool>> filter);
        T GetById(string id);
        int Remove(T entity);
        int RemoveFiltered(Expression<Func<T, bool>> filter);
        int RemoveAll(IEnumerable<T> entities);
        int Update(T entity);
        int Upsert(T entity);
    }
}
