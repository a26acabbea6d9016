/*
 * Stores entities as JSON text in a key/value SQLite table, with the table and column names
 * supplied per entity type by the schema manager. Each public operation builds its SQL and hands a
 * callback to ExecuteCommand. ExecuteCommand creates a command on the schema manager's connection,
 * runs the callback, disposes the command, and logs the SQL before rethrowing any failure. Reads
 * deserialize the value column back into the entity type and writes serialize it, using the shared
 * settings unless a caller passes custom ones. Upsert combines GetById, Insert and Update and
 * skips the write when the stored JSON would not change.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Schema;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Pos.Register.Data.DataAccess
{
    public class KeyValueRepository<TKey, TEntity, TSchemaManager> : IRepository<TKey, TEntity>
      where TEntity : class
      where TSchemaManager : IKeyValueSchemaManager
    {
        /// <summary>
        /// Parameter names shared by the statements here and in derived classes; each appears both
        /// in the SQL text after @ and in AddWithValue, so the two uses must stay equal.
        /// </summary>
        protected const string IdParam = "Id";
        protected const string DataParam = "Data";

        /// <summary>
        /// Shared settings for both directions: null and default-valued members are left out of the
        /// stored JSON, and JSON members with no matching property are ignored on read. Because
        /// Upsert compares serialized strings, anything these settings drop is also left out of
        /// that comparison.
        /// </summary>
        protected readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ContractResolver = new SkipEmptyCollectionsContractResolver()
        };

        protected readonly ILogger<IRepository<TKey, TEntity>> _logger;
        protected readonly TSchemaManager SchemaManager;

        /// <summary>
        /// A null logger or schema manager throws ArgumentException, not ArgumentNullException,
        /// with the parameter name as its message.
        /// </summary>
        public KeyValueRepository(TSchemaManager schemaManager, ILogger<IRepository<TKey, TEntity>> logger)
        {
            _logger = logger ?? throw new ArgumentException("logger");

            if (schemaManager == null)
            {
                throw new ArgumentException("schemaManager");
            }
            SchemaManager = schemaManager;
        }

        /// <summary>
        /// Names are looked up on every access, keyed by the entity type, and spliced into the SQL
        /// text; only values travel as parameters.
        /// </summary>
        protected string KeyColumnName => SchemaManager.GetKeyColumnName(typeof(TEntity));

        protected string TableName => SchemaManager.GetTableName(typeof(TEntity));

        protected string ValueColumnName => SchemaManager.GetValueColumnName(typeof(TEntity));


        /// <summary>
        /// Returns the number of rows removed, which is zero when no row has the key.
        /// </summary>
        public virtual int Delete(TKey id)
        {
            int rowsAffected = 0;

            string sql = $"DELETE FROM {TableName} WHERE {KeyColumnName} = @{IdParam}";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                // The count leaves ExecuteCommand by being assigned to the captured local inside
                // the callback.
                rowsAffected = command.ExecuteNonQuery();
            });

            return rowsAffected;
        }

        /// <summary>
        /// Removes every row of this entity's table and returns how many were removed.
        /// </summary>
        public virtual int DeleteAll()
        {
            int rowsAffected = 0;

            string sql = $"DELETE FROM {TableName}";

            ExecuteCommand(sql, command =>
            {
                rowsAffected = command.ExecuteNonQuery();
            });
            return rowsAffected;
        }

        /// <summary>
        /// All rows are consumed inside the callback because ExecuteCommand disposes the command
        /// once the callback returns. A single value that is not valid JSON makes the deserializer
        /// throw, which aborts the whole read.
        /// </summary>
        public virtual IEnumerable<TEntity> GetAll()
        {
            var entities = new List<TEntity>();

            string sql = $"SELECT {ValueColumnName} FROM {TableName}";

            ExecuteCommand(sql, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entities.Add(DeserializeEntity(reader.GetString(reader.GetOrdinal(ValueColumnName))));
                    }
                }
            });

            return entities;
        }

        /// <summary>
        /// Same as GetAll, but values are read with the caller's settings instead of the shared
        /// ones.
        /// </summary>
        public virtual IEnumerable<TEntity> GetAll(JsonSerializerSettings customSerializationSettings)
        {
            var entities = new List<TEntity>();

            string sql = $"SELECT {ValueColumnName} FROM {TableName}";

            ExecuteCommand(sql, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entities.Add(DeserializeEntity(reader.GetString(reader.GetOrdinal(ValueColumnName)), customSerializationSettings));
                    }
                }
            });

            return entities;
        }


        /// <summary>
        /// ExecuteScalar yields the first column of the first row, or null when no row matches.
        /// DeserializeEntity turns that null into default(TEntity), so a missing key returns null
        /// rather than throwing.
        /// </summary>
        public virtual TEntity GetById(TKey id)
        {
            object entity = null;

            string sql =
              $"SELECT {ValueColumnName} FROM {TableName} WHERE {KeyColumnName} = @{IdParam}";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                entity = command.ExecuteScalar();
            });

            return DeserializeEntity(entity);
        }

        /// <summary>
        /// Variant of GetById that reads with the caller's serializer settings.
        /// </summary>
        public virtual TEntity GetById(TKey id, JsonSerializerSettings customSerializationSettings)
        {
            object entity = null;

            string sql =
              $"SELECT {ValueColumnName} FROM {TableName} WHERE {KeyColumnName} = @{IdParam}";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                entity = command.ExecuteScalar();
            });

            return DeserializeEntity(entity, customSerializationSettings);
        }


        /// <summary>
        /// Reads the current row first. If it is absent, the entity is inserted. If it is present,
        /// both sides are serialized with the shared settings and the write is skipped when the
        /// JSON strings match, so re-seeding identical data changes no rows.
        /// </summary>
        public virtual void Upsert(TKey id, TEntity entity)
        {
            var existing = GetById(id);
            if (existing == null)
            {
                Insert(id, entity);
            }
            else
            {
                var existingSerialized = SerializeEntity(existing);
                var newSerialized = SerializeEntity(entity);
                if (existingSerialized == newSerialized)
                {
                    return;
                }

                Update(id, entity);
            }
        }

        /// <summary>
        /// Inserts the specified identifier and entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public virtual void Insert(TKey id, TEntity entity)
        {
            // Sets only the key and value columns; no other column is written by this statement.
            string sql = $"INSERT INTO {TableName} ({KeyColumnName}, {ValueColumnName}) VALUES (@{IdParam}, @{DataParam})";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                command.Parameters.AddWithValue(DataParam, SerializeEntity(entity));
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Replaces only the value column of the row with this key and returns the number of rows
        /// changed. The result is zero when the key is absent, and in that case nothing is
        /// inserted.
        /// </summary>
        public virtual int Update(TKey id, TEntity entity)
        {
            int rowsAffected = 0;
            string sql = $"UPDATE {TableName} SET {ValueColumnName} = @{DataParam} WHERE {KeyColumnName} = @{IdParam}";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(DataParam, SerializeEntity(entity));
                command.Parameters.AddWithValue(IdParam, id);
                rowsAffected = command.ExecuteNonQuery();
            });
            return rowsAffected;
        }

        /// <summary>
        /// Runs every single-statement operation: both arguments are checked first, and the command
        /// is disposed after the callback. Any exception is logged with the SQL text and rethrown
        /// with throw;, so callers see the original exception and stack trace. The connection
        /// itself is not disposed here.
        /// </summary>
        protected void ExecuteCommand(string sql, Action<SqliteCommand> action)
        {
            if (string.IsNullOrWhiteSpace(sql))
            {
                throw new ArgumentNullException("sql");
            }

            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            try
            {
                // The connection must be a SqliteConnection; otherwise the as cast yields null and
                // CreateCommand throws.
                using (var command = GetCommand(SchemaManager.GetConnection() as SqliteConnection, sql))
                {
                    action.Invoke(command);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "SQL statement: {sql}", sql);
                throw;
            }
        }

        /// <summary>
        /// A null sql leaves CommandText unset; ExecuteCommand never passes one, since it rejects
        /// blank SQL first.
        /// </summary>
        protected SqliteCommand GetCommand(SqliteConnection dbConnection, string sql)
        {
            var command = dbConnection.CreateCommand();

            if (sql != null)
            {
                command.CommandText = sql;
            }

            return command;
        }

        /// <summary>
        /// A null entity serializes to null rather than to the JSON literal null.
        /// </summary>
        protected string SerializeEntity(TEntity entity)
        {
            return entity == null ? null : JsonConvert.SerializeObject(entity, _jsonSerializerSettings);
        }

        protected string SerializeEntity(TEntity entity, JsonSerializerSettings customSerializationSettings)
        {
            return entity == null ? null : JsonConvert.SerializeObject(entity, customSerializationSettings);
        }

        /// <summary>
        /// Takes a raw scalar or column value and parses its ToString() text; a null input
        /// short-circuits to default(TEntity).
        /// </summary>
        protected TEntity DeserializeEntity(object entity)
        {
            return entity == null
              ? default(TEntity)
              : JsonConvert.DeserializeObject<TEntity>(entity.ToString(), _jsonSerializerSettings);
        }

        protected TEntity DeserializeEntity(object entity, JsonSerializerSettings customSerialization)
        {
            return entity == null
              ? default(TEntity)
              : JsonConvert.DeserializeObject<TEntity>(entity.ToString(), customSerialization);
        }
    }
}
