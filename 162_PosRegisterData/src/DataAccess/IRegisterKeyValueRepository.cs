/*
 * Generic Guid-keyed repository contract that extends IRepository with register extras: a legacy
 * integer id, a last-updated timestamp for each write, and retrieval of rows as raw strings.
 */
using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using System;
using System.Collections.Generic;

namespace Pos.Register.Data.DataAccess
{
    public interface IRegisterKeyValueRepository<TEntity> : IRepository<Guid, TEntity> where TEntity : class
    {
        TEntity GetByLegacyId(int id);
        string GetMaxLastUpdated();
        /// <summary>
        /// A single-row insert carries both the Guid key and the legacy integer id, as well as the
        /// timestamp.
        /// </summary>
        void Insert(Guid id, TEntity entity, DateTimeOffset lastUpdated, int legacyId);

        /// <summary>
        ///     Bulk Insert Method
        /// </summary>
        void Insert(DateTimeOffset lastUpdated, IEnumerable<TEntity> entities);

        /// <summary>
        /// Insertion method with custom json serialization options.
        /// </summary>
        void Insert(Guid id, TEntity entity, DateTimeOffset lastUpdated, int alertId, JsonSerializerSettings customSerializationSettings);

        /// <summary>
        /// Unlike Insert and Upsert, Update takes no legacy id, and it returns an integer.
        /// </summary>
        int Update(Guid id, TEntity entity, DateTimeOffset lastUpdated);
        void Upsert(Guid id, TEntity entity, int legacyId);
        List<string> GetAllNoDeserialization();
    }
}
