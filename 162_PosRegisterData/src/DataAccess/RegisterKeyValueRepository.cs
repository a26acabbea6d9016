/*
 * Extends the key/value repository for Guid-keyed register tables that also carry modified-time,
 * last-updated and legacy-id columns, whose names come from the register schema manager.
 * Single-row inserts, updates and lookups go through the base ExecuteCommand path. The bulk Insert
 * instead opens one transaction on the schema manager's connection and reuses a single command for
 * every entity. The modified-time column is filled from the local clock, while last-updated comes
 * from the caller or is set to UTC now in Upsert.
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
    public class RegisterKeyValueRepository<TEntity> : KeyValueRepository<Guid, TEntity, IRegisterKeyValueSchemaManager>, IRegisterKeyValueRepository<TEntity> where TEntity : class
    {


        #region Constructors

        public RegisterKeyValueRepository(IRegisterKeyValueSchemaManager schemaManager, ILogger<IRepository<Guid, TEntity>> logger)
          : base(schemaManager, logger)
        {
        }

        private const string LastUpdatedParam = "LastUpdated";
        private const string LegacyIdParam = "LegacyId";
        private const string ModifiedTimeParam = "ModifiedTime";
        protected const string AlertIdParam = "AlertId";
        protected const string CreatedTimeParam = "CreatedTime";

        /// <summary>
        /// Unlike the base names, these lookups take no entity type, so every entity type shares
        /// the same column names.
        /// </summary>
        protected string LastUpdatedColumnName => SchemaManager.GetLastUpdatedColumnName();

        protected string LegacyIdColumnName => SchemaManager.GetLegacyIdColumnName();

        protected string ModifiedTimeColumnName => SchemaManager.GetModifiedTimeColumnName();

        #endregion Constructors

        /// <summary>
        /// Looks a row up by its integer legacy id instead of the Guid key, reusing the Id
        /// parameter name for it; a miss returns null. If several rows share a legacy id,
        /// ExecuteScalar returns whichever row comes first.
        /// </summary>
        public TEntity GetByLegacyId(int id)
        {
            object entity = null;

            var sql =
              $"SELECT {ValueColumnName} "
              + $"FROM {TableName} "
              + $"WHERE {LegacyIdColumnName} = @{IdParam}";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                entity = command.ExecuteScalar();
            });

            return DeserializeEntity(entity);
        }

        /// <summary>
        /// Returns the largest last-updated value as text. The initial empty string is always
        /// overwritten by ExecuteScalar's result, so the method returns null only if that call
        /// returns null.
        /// </summary>
        public string GetMaxLastUpdated()
        {
            object lastUpdated = "";

            var sql =
              $"SELECT MAX({LastUpdatedColumnName}) "
              + $"FROM {TableName}";

            ExecuteCommand(sql, command =>
            {
                lastUpdated = command.ExecuteScalar();
            });

            return lastUpdated?.ToString();
        }

        /// <summary>
        /// Fills all five columns. ModifiedTime is the local time of the write, whereas lastUpdated
        /// is stored exactly as passed.
        /// </summary>
        public void Insert(Guid id, TEntity entity, DateTimeOffset lastUpdated, int legacyId)
        {
            string sql = "INSERT INTO " + TableName + " (" +
              KeyColumnName + ", " +
              ValueColumnName + ", " +
              ModifiedTimeColumnName + ", " +
              LastUpdatedColumnName + ", " +
              LegacyIdColumnName + ") " +
              "VALUES (@" + IdParam + ", @" + DataParam + ", @ModifiedTime, @" + LastUpdatedParam + ", @" + LegacyIdParam + ")";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                command.Parameters.AddWithValue(DataParam, SerializeEntity(entity));
                command.Parameters.AddWithValue(LastUpdatedParam, lastUpdated);
                command.Parameters.AddWithValue(ModifiedTimeParam, DateTime.Now);
                command.Parameters.AddWithValue(LegacyIdParam, legacyId);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Writes to the fixed column names AlertNotificationId, AlertId and CreatedTime rather
        /// than schema-manager names, so the target table must have those columns. The Guid goes
        /// into AlertNotificationId, and CreatedTime is the local time of the write.
        /// </summary>
        public void Insert(Guid id, TEntity entity, DateTimeOffset lastUpdated, int alertId, JsonSerializerSettings customSerializationSettings)
        {

            string sql = $"INSERT INTO {TableName} (AlertNotificationId, {ValueColumnName}, AlertId, CreatedTime) VALUES (@{IdParam}, @{DataParam}, @{AlertIdParam}, @{CreatedTimeParam})";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                command.Parameters.AddWithValue(DataParam, SerializeEntity(entity, customSerializationSettings));
                command.Parameters.AddWithValue(AlertIdParam, alertId);
                command.Parameters.AddWithValue(CreatedTimeParam, DateTime.Now);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Writes the same columns and values as the four-argument Insert, but legacyId comes
        /// before lastUpdated in the signature and the entity is serialized with the caller's
        /// settings.
        /// </summary>
        public void Insert(Guid id, TEntity entity, int legacyId, DateTimeOffset lastUpdated, JsonSerializerSettings customSerializerSettings)
        {
            string sql = $"INSERT INTO {TableName} ({KeyColumnName}, {ValueColumnName}, {ModifiedTimeColumnName}, {LastUpdatedColumnName}, {LegacyIdColumnName}) VALUES (@{IdParam}, @{DataParam}, @ModifiedTime, @{LastUpdatedParam}, @{LegacyIdParam})";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, id);
                command.Parameters.AddWithValue(DataParam, SerializeEntity(entity, customSerializerSettings));
                command.Parameters.AddWithValue(LastUpdatedParam, lastUpdated);
                command.Parameters.AddWithValue(ModifiedTimeParam, DateTime.Now);
                command.Parameters.AddWithValue(LegacyIdParam, legacyId);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Unlike the base Upsert, an existing row is always rewritten without comparing content.
        /// Both paths stamp last-updated with UTC now, and legacyId is used only when inserting.
        /// </summary>
        public void Upsert(Guid id, TEntity entity, int legacyId)
        {
            var existing = GetById(id);
            if (existing == null)
            {
                Insert(id, entity, DateTimeOffset.UtcNow, legacyId);
            }
            else
            {
                Update(id, entity, DateTimeOffset.UtcNow);
            }
        }

        /// <summary>
        /// If any insert throws, Commit is never reached and disposing the transaction rolls back
        /// every row of the batch. This path bypasses ExecuteCommand, so failures are not logged
        /// here.
        /// </summary>
        public void Insert(DateTimeOffset lastUpdated, IEnumerable<TEntity> entities)
        {
            // https://stackoverflow.com/questions/13041437/how-to-speed-up-inserts-with-sqlite3-in-a-transaction
            // Many inserts are much faster when wrapped in a transaction.
            // setting the transaction and commit around ALL inserts is considerably faster than each insert having it's
            // own transaction and commit
            // https://docs.microsoft.com/en-us/dotnet/standard/data/sqlite/transactions
            // https://system.data.sqlite.org/index.html/artifact/645191c8c4e2a9ae90bc74062b765b3bb0067a75
            string sql = $"INSERT INTO {TableName} ({KeyColumnName}, {ValueColumnName}, {ModifiedTimeColumnName}, {LastUpdatedColumnName}, {LegacyIdColumnName}) VALUES (@{IdParam}, @{DataParam}, @ModifiedTime, @{LastUpdatedParam}, @{LegacyIdParam})";
            // The connection is not wrapped in a using block; only the transaction and the command
            // are disposed.
            var conn = SchemaManager.GetConnection() as SqliteConnection;
            {
                using (var transaction = conn.BeginTransaction())
                {
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = sql;

                        foreach (var entity in entities)
                        {
                            // Only SettingsObjectBase entities supply the key and the legacy id:
                            // EntityId becomes the row key and Id the legacy id. Other entity
                            // types add no parameters for those two placeholders.
                            switch(entity)
                            {
                                case SettingsObjectBase settingsObject:
                                    command.Parameters.AddWithValue(IdParam, settingsObject.EntityId);
                                    command.Parameters.AddWithValue(LegacyIdParam, settingsObject.Id);
                                    break;
                            }
                            command.Parameters.AddWithValue(DataParam, SerializeEntity(entity));
                            command.Parameters.AddWithValue(ModifiedTimeParam, DateTime.Now);
                            command.Parameters.AddWithValue(LastUpdatedParam, lastUpdated);
                            command.ExecuteNonQuery();
                            // Clearing is required because the same command is reused; without it,
                            // the next round of AddWithValue calls would add duplicate parameter
                            // names.
                            command.Parameters.Clear();
                        }

                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the value, modified time and last updated columns for the row with this key and
        /// returns the number of rows changed, which is zero if the key is absent.
        /// </summary>
        public int Update(Guid id, TEntity entity, DateTimeOffset lastUpdated)
        {
            int rowsAffected = 0;
            string sql = $"UPDATE {TableName} SET {ValueColumnName} = @{DataParam}, {ModifiedTimeColumnName} = @{ModifiedTimeParam}, {LastUpdatedColumnName} = @{LastUpdatedParam} WHERE {KeyColumnName} = @{IdParam}";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(DataParam, SerializeEntity(entity));
                command.Parameters.AddWithValue(ModifiedTimeParam, DateTime.Now);
                command.Parameters.AddWithValue(LastUpdatedParam, lastUpdated);
                command.Parameters.AddWithValue(IdParam, id);
                rowsAffected = command.ExecuteNonQuery();
            });
            return rowsAffected;
        }

        /// <summary>
        /// Returns the stored JSON strings without parsing them, so text that would not deserialize
        /// into TEntity does not fail the read.
        /// </summary>
        public List<string> GetAllNoDeserialization()
        {
            var entities = new List<string>();

            var sql = $"SELECT {ValueColumnName} FROM {TableName}";

            ExecuteCommand(sql, command =>
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        entities.Add(reader.GetString(reader.GetOrdinal(ValueColumnName)));
                    }
                }
            });

            return entities;
        }
    }
}
