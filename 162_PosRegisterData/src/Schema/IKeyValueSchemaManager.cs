/*
 * Contract for a key-value store's schema: callers register tables by entity type and then look up
 * table and column names by Type, alongside calls for the connection, the file path and the
 * lifecycle.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Pos.Register.Data.Schema
{
    public interface IKeyValueSchemaManager
    {
        bool DeleteDbOnTerminate { get; set; }
        void AddTableDefinition<TKey, TEntity>(string tableName) where TEntity : class;
        void AddTableDefinition<TKey, TEntity>(string tableName, List<IColumn> columns) where TEntity : class;
        /// <summary>
        /// Across the overloads, callers add extra columns and then explicit key and value column
        /// names.
        /// </summary>
        void AddTableDefinition<TKey, TEntity>(string tableName, string keyColumnName, string valueColumnName, List<IColumn> columns) where TEntity : class;
        string GetKeyColumnName(Type type);
        string GetTableName(Type type);
        string GetValueColumnName(Type type);
        string GetDatabaseFilePath();
        IDbConnection GetConnection();
        void Initialize();
        void Terminate();
    }
}
