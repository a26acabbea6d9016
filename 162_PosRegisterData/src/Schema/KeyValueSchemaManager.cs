/*
 * Keeps a list of key-value table definitions and turns them into SQLite tables in one encrypted
 * database file beside the executing assembly. Callers register definitions with
 * AddTableDefinition before calling Initialize, which issues a CREATE TABLE IF NOT EXISTS for each
 * one. The name getters then find a definition by entity type. A single SqliteConnection is
 * cached, reopened on demand by GetConnection, and used by every command here. Terminate can close
 * that connection and delete the file when DeleteDbOnTerminate is set.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Pos.Windows.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Pos.Register.Data.Schema
{
    public class KeyValueSchemaManager : IKeyValueSchemaManager
    {
        private const string sqLiteExtension = ".db";

        /// <summary>
        /// The shared connection: null until GetConnection first runs, then replaced whenever it is
        /// found not open.
        /// </summary>
        private SqliteConnection _connection;

        protected string DatabaseFileName;

        protected readonly ILogger<IKeyValueSchemaManager> Logger;

        /// <summary>
        /// Definitions are kept in registration order. Lookups take the first one whose EntityType
        /// matches, and CreateTables walks the list in this order.
        /// </summary>
        protected readonly List<IKeyValueTableDefinition> TableDefinitions;

        /// <summary>
        /// Each access goes through GetConnection, so reading this property may open a new
        /// connection.
        /// </summary>
        protected SqliteConnection Connection => (SqliteConnection)GetConnection();

        /// <summary>
        /// Read only by Terminate. It defaults to false, which leaves the file in place.
        /// </summary>
        public bool DeleteDbOnTerminate { get; set; }

        public KeyValueSchemaManager(ILogger<IKeyValueSchemaManager> logger, string databaseFileName)
        {
            if (string.IsNullOrWhiteSpace(databaseFileName))
            {
                throw new ArgumentNullException(nameof(databaseFileName));
            }

            // This is a Contains check, not a suffix check: 'PosRegister' becomes
            // 'PosRegister.db', while 'a.db.bak' is kept as given.
            if (!databaseFileName.Contains(sqLiteExtension))
            {
                databaseFileName += sqLiteExtension;
            }

            DatabaseFileName = databaseFileName;
            Logger = logger;
            TableDefinitions = new List<IKeyValueTableDefinition>();
        }

        /// <summary>
        /// Leaves DatabaseFileName null; the field is protected, so a derived class can assign it
        /// before any connection is opened.
        /// </summary>
        public KeyValueSchemaManager(ILogger<IKeyValueSchemaManager> logger)
        {
            Logger = logger;
            TableDefinitions = new List<IKeyValueTableDefinition>();
        }

        public void AddTableDefinition<TKey, TEntity>(string tableName) where TEntity : class
        {
            // Uses the default column names Id and Data, with no extra columns.
            AddTableDefinition<TKey, TEntity>(tableName, "Id", "Data", null);
        }

        public void AddTableDefinition<TKey, TEntity>(string tableName, List<IColumn> columns) where TEntity : class
        {
            AddTableDefinition<TKey, TEntity>(tableName, "Id", "Data", columns);
        }

        /// <summary>
        /// Nothing touches the database here; the definition takes effect only when Initialize
        /// creates the tables. A second definition for an entity type already listed is added but
        /// never found, because lookups return the first match.
        /// </summary>
        public void AddTableDefinition<TKey, TEntity>(string tableName, string keyColumnName, string valueColumnName, List<IColumn> columns)
          where TEntity : class
        {
            var tableDefinition = new KeyValueTableDefinition<TKey, TEntity>(tableName, keyColumnName, valueColumnName);

            if (columns != null)
            {
                foreach (var columnInfo in columns)
                {
                    // The same Column objects can end up in several definitions when one list is
                    // passed for many tables. Their properties are get-only.
                    tableDefinition.AddColumn(columnInfo as Column);
                }
            }

            TableDefinitions.Add(tableDefinition);
        }

        public IDbConnection GetConnection()
        {
            // Reuses the cached connection only while it is Open. A missing, closed or broken
            // connection is replaced by a new one to the same file.
            if (_connection == null || _connection.State != ConnectionState.Open)
            {
                // A Broken connection is closed before it is dropped; a Closed one is simply
                // replaced.
                if (_connection?.State == ConnectionState.Broken)
                {
                    Logger.LogWarning("Connection state was broken, attempting to close and re-open");
                    _connection.Close();
                }

                _connection = new SqliteConnection(GetConnectionString());
                _connection.Open();
            }

            return _connection;
        }

        /// <summary>
        /// Each of the three name getters throws ArgumentException for an unregistered type (from
        /// GetTableDefinition) and ArgumentNullException when the stored name is null or empty.
        /// </summary>
        public string GetKeyColumnName(Type type)
        {
            var tableDefinition = GetTableDefinition(type);
            if (string.IsNullOrEmpty(tableDefinition.KeyColumnName))
            {
                var error = "Key column name undefined for type";
                Logger.LogError(error);
                throw new ArgumentNullException(error);
            }

            return tableDefinition.KeyColumnName;
        }

        public string GetTableName(Type type)
        {

            var tableDefinition = GetTableDefinition(type);
            if (string.IsNullOrEmpty(tableDefinition.TableName))
            {
                var error = "Table name undefined for type";
                Logger.LogError(error);
                throw new ArgumentNullException(error);
            }

            return tableDefinition.TableName;
        }

        public string GetValueColumnName(Type type)
        {
            var tableDefinition = GetTableDefinition(type);
            if (string.IsNullOrEmpty(tableDefinition.ValueColumnName))
            {
                var error = "Value column name undefined for type";
                Logger.LogError(error);
                throw new ArgumentNullException(error);
            }

            return tableDefinition.ValueColumnName;
        }

        /// <summary>
        /// Virtual so that a subclass can run its own migration after the base has created the
        /// tables.
        /// </summary>
        public virtual void Initialize()
        {
            CreateTables();
            // call down to migrate schema in derived class since each register will have it's own
        }

        public void Terminate()
        {
            if (!DeleteDbOnTerminate)
            {
                return;
            }

            // Getting the path goes through Connection, which may open a connection just so its
            // data source can be read.
            var path = GetDatabaseFilePath();
            if (File.Exists(path))
            {
                try
                {
                    // Closes the shared connection so the file is not held open while it is
                    // deleted. A later GetConnection opens a new one, and ReadWriteCreate creates
                    // the file again.
                    _connection.Close();
                    File.Delete(path);
                    Logger.LogInformation("Deleted SQLite database: " + DatabaseFileName);
                }
                catch (IOException exeption)
                {
                    // Both kinds of failure are logged and then rethrown, so the caller still sees
                    // the exception.
                    Logger.LogError(exeption, "SQLite database '" + DatabaseFileName + "' could not be deleted due to the following reason: " + exeption.GetBaseException().Message);
                    throw;
                }
                catch (Exception exeption)
                {
                    Logger.LogError(exeption, "Unexpected error while trying to delete SQLite database '" + DatabaseFileName + "'. " + exeption.GetBaseException().Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// The file the open connection reads (its data source is a URI carrying the key).
        /// </summary>
        public string GetDatabaseFilePath()
        {
            return Connection.DataSource;
        }

        private void CreateTable(Type type)
        {
            var command = GetCreateTableCommand(type);
            using (var sqliteCommand = Connection.CreateCommand())
            {
                sqliteCommand.CommandText = command;
                sqliteCommand.ExecuteNonQuery();
            }
        }

        private void CreateTables()
        {
            // A failing table is logged and skipped, and the loop continues, so one bad definition
            // does not stop the rest from being created.
            foreach (var definition in TableDefinitions)
            {
                try
                {
                    CreateTable(definition.EntityType);
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, $"Could not create table for {definition.EntityType}");
                }
            }
        }

        protected void ClearTable(string table)
        {
            using (var command = Connection.CreateCommand())
            {
                // The table name is placed in the SQL text unquoted. DELETE with no WHERE removes
                // every row but keeps the table and its columns.
                command.CommandText = "DELETE FROM " + table;
                command.ExecuteNonQuery();
            }
        }

        protected void DropTableIfExists(string table)
        {
            using (var command = Connection.CreateCommand())
            {
                // IF EXISTS makes this a no-op when the table is already gone.
                command.CommandText = "DROP TABLE IF EXISTS " + table;
                command.ExecuteNonQuery();
            }
        }

        protected void ExecuteNonQuery(string query)
        {
            using (var command = Connection.CreateCommand())
            {
                command.CommandText = query;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The database sits beside the executing assembly; ReadWriteCreate creates the file on
        /// first open. Its data source carries the key (EncryptedSqlite), so that a file written
        /// by an earlier connection opens again.
        /// </summary>
        private string GetConnectionString()
        {

            // Joins the directory of the executing assembly's manifest module, a backslash and the
            // file name, then passes the result through PathHelper.GetPathWithoutVersion.
            var dbPath = PathHelper.GetPathWithoutVersion(Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName) + "\\" + DatabaseFileName);
            var connectionString = new SqliteConnectionStringBuilder("Data Source=" + EncryptedSqlite.DataSource(dbPath))
            {
                Mode = SqliteOpenMode.ReadWriteCreate,
                Password = Constants.Password,
            }.ToString();

            return connectionString;
        }

        private string GetCreateTableCommand(Type type)
        {
            var definition = GetTableDefinition(type);

            // Example for KitchenOrders, which has a Guid key and three extra columns: CREATE
            // TABLE IF NOT EXISTS KitchenOrders (Id Text NOT NULL PRIMARY KEY, Data Text NOT NULL,
            // LegacyId Integer NOT NULL, ModifiedTime Text NOT NULL, LastUpdated Text NOT NULL).
            // The value column is always Text NOT NULL.
            var sql = new StringBuilder(
                $"CREATE TABLE IF NOT EXISTS {GetTableName(type)} ({GetKeyColumnName(type)} {GetKeyColumnType(type)} NOT NULL PRIMARY KEY, {GetValueColumnName(type)} Text NOT NULL");

            foreach (var column in definition.Columns)
            {
                // An extra column is NULL unless IsRequired is set, in which case the prefix makes
                // it NOT NULL. Its type text is the name of the enum value that GetColumnType
                // returns.
                var requiredString = "NULL";
                if (column.IsRequired)
                {
                    requiredString = "NOT " + requiredString;
                }
                sql.Append($", {column.Name} {column.GetColumnType()} {requiredString}");
            }

            sql.Append(")");
            return sql.ToString();
        }

        private SQLiteType GetKeyColumnType(Type type)
        {
            var tableDefinition = GetTableDefinition(type);
            // Builds a throwaway SQLiteColumn from the key's CLR type to reuse its mapping: a Guid
            // or string key gives Text, and an int or long key gives Integer. The cast holds
            // because SQLiteColumn returns SQLiteType values.
            var column = new SQLiteColumn(tableDefinition.KeyColumnName, tableDefinition.KeyColumnType, true);
            return (SQLiteType)column.GetColumnType();
        }

        protected IKeyValueTableDefinition GetTableDefinition(Type type)
        {
            // Matches on exact Type equality, so a subclass of a registered entity type is not
            // found.
            var definition = TableDefinitions.FirstOrDefault(tableDefinition => tableDefinition.EntityType == type);

            // An unregistered type is logged and raises ArgumentException. Every name getter and
            // each CREATE TABLE build goes through this lookup.
            if (definition == null)
            {
                Logger.LogError("type not defined in TableDefinitions list.");
                throw new ArgumentException("type not defined in TableDefinitions");
            }
            return definition;
        }
    }
}
