/*
 * Seeds a repository from a dictionary by calling Upsert once per key/value pair, in enumeration
 * order. How an existing row is treated depends on that repository's Upsert, and a null dictionary
 * throws when enumerated.
 */
using Pos.Common.Data.DataAccess;
using System;
using System.Collections.Generic;

namespace Pos.Register.Data.DataAccess
{
    public class KeyValueRepositoryDataSeeder<TKey, TEntity> where TEntity : class
    {
        private readonly IRepository<TKey, TEntity> _repository;

        public KeyValueRepositoryDataSeeder(IRepository<TKey, TEntity> repository)
        {

            _repository = repository ?? throw new ArgumentNullException("repository");
        }

        public void Seed(Dictionary<TKey, TEntity> entities)
        {
            foreach (var kvp in entities)
            {
                _repository.Upsert(kvp.Key, kvp.Value);
            }
        }
    }
}
