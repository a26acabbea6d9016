using System.Collections.Generic;
using Newtonsoft.Json;

namespace Pos.Common.Data.DataAccess
{
    /// <summary>
    /// Entities of one type stored by key: read one or all, insert, update, upsert and delete.
    /// Entities are stored as JSON; the overloads with serializer settings read them with those.
    /// </summary>
    public interface IRepository<TKey, TEntity>
    {
        int Delete(TKey id);

        int DeleteAll();

        IEnumerable<TEntity> GetAll();

        IEnumerable<TEntity> GetAll(JsonSerializerSettings customSerializationSettings);

        TEntity GetById(TKey id);

        TEntity GetById(TKey id, JsonSerializerSettings customSerializationSettings);

        void Insert(TKey id, TEntity entity);

        int Update(TKey id, TEntity entity);

        void Upsert(TKey id, TEntity entity);
    }
}
