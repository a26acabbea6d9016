/*
 * Runs SQL against one SQL Server Compact connection that is opened in the constructor and closed
 * by Dispose. Every query, non-query and scalar call goes through Execute, which holds one lock
 * and enlists the transaction from the last BeginTransaction while it is still live.
 * ResequenceJournalEntries uses the scalar and non-query helpers to renumber journal rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using Pos.Register.Interfaces.DataAccess;
using Pos.State.Data;

namespace Pos.Register.Data.DataAccess
{
    /// <summary>
    /// The register's SQL Server Compact database (Register.sdf). One connection serves every call,
    /// so the commands that follow BeginTransaction run inside it and @@IDENTITY reads the last
    /// insert of this connection.
    /// </summary>
    public class SqlCeDataAccess : IDataAccess, IDisposable
    {
        private readonly SqlCeConnection _connection;
        /// <summary>
        /// Serializes commands and BeginTransaction, because all callers share the single
        /// connection.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Only the most recent transaction is kept; a new BeginTransaction replaces the reference.
        /// </summary>
        private SqlCeTransaction _transaction;

        public SqlCeDataAccess(string connectionString)
        {
            _connection = new SqlCeConnection(connectionString);
            _connection.Open();
        }

        public SqlCeTransaction BeginTransaction()
        {
            lock (_lock)
            {
                // The caller owns the returned transaction and must commit or roll it back; this
                // class keeps it only to attach later commands.
                return _transaction = _connection.BeginTransaction();
            }
        }

        public IList<T> ExecuteQuery<T>(string query, SqlCeParameter[] parameters, Func<IDataRecord, T> readRowFunc)
        {
            return Execute(query, parameters, command =>
            {
                var rows = new List<T>();
                // The reader is disposed before the list is returned, so readRowFunc must copy
                // values out of the record rather than keep it.
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(readRowFunc(reader));
                    }
                }

                return rows;
            });
        }

        public IList<T> ExecuteQueryPerformantLock<T>(string query, SqlCeParameter[] parameters, Func<IDataRecord, T> rowConverter)
        {
            return ExecuteQuery(query, parameters, rowConverter);
        }

        public T ExecuteQuerySingleResult<T>(string query, SqlCeParameter[] parameters, Func<IDataRecord, T> readRowFunc)
        {
            var rows = ExecuteQuery(query, parameters, readRowFunc);
            // An empty result gives default(T): null for reference types, 0 for int.
            return rows.Count > 0 ? rows[0] : default(T);
        }

        public int ExecuteNonQuery(string query, SqlCeParameter[] parameters)
        {
            return Execute(query, parameters, command => command.ExecuteNonQuery());
        }

        public void ExecuteNonQuerySynchronously(string query, SqlCeParameter[] parameters)
        {
            ExecuteNonQuery(query, parameters);
        }

        public T ExecuteScalarNull<T>(string query, SqlCeParameter[] parameters)
        {
            var result = Execute(query, parameters, command => command.ExecuteScalar());
            // Null means no row came back; DBNull means the column held NULL.
            if (result == null || result == DBNull.Value)
            {
                return default(T);
            }

            // Nullable targets are converted to their underlying type. For example, with T = int?
            // and a long 5 returned, ChangeType gives int 5, which the cast wraps as int?.
            return (T)Convert.ChangeType(result, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        /// <summary>
        /// The SQLite file under the SQL Server Compact stand-in types a value by itself, so the
        /// type is not passed on.
        /// </summary>
        public SqlCeParameter CreateParameter(string name, object value, SqlDbType? type = null)
        {
            // A null value becomes DBNull, so the command sends SQL NULL. The type argument is
            // ignored.
            return new SqlCeParameter(name, value ?? DBNull.Value);
        }

        /// <summary>
        /// Renumbers the given entries of the business date above its highest sequence (as the
        /// register's SQLite journal does), so that they do not clash when sent to enterprise.
        /// </summary>
        public void ResequenceJournalEntries(DateTime businessDate, IEnumerable<StateSourceSequence> sourceSequences)
        {
            if (sourceSequences == null)
            {
                return;
            }

            var nextSequence = ExecuteScalarNull<int>("SELECT COALESCE(MAX(Sequence), 0) FROM [Journal] WHERE [BusinessDate] = @BusinessDate",
                new[] { CreateParameter("@BusinessDate", businessDate, SqlDbType.DateTime) });
            // COALESCE gives 0 when the date has no journal rows, and then nothing is renumbered.
            if (nextSequence == 0)
            {
                return;
            }

            // For example, a highest sequence of 120 gives the first entry 170, the next 171, and
            // so on.
            nextSequence += 50;
            foreach (var sourceSequence in sourceSequences)
            {
                // Each entry is matched by source, source sequence and date. An entry with no
                // matching row updates nothing but still uses up a number.
                ExecuteNonQuery("UPDATE [Journal] SET Sequence = @Sequence WHERE Source = @Source AND SourceSequence = @SourceSequence AND [BusinessDate] = @BusinessDate",
                    new[]
                    {
                        CreateParameter("@Sequence", nextSequence++, SqlDbType.Int),
                        CreateParameter("@Source", sourceSequence.Source, SqlDbType.Int),
                        CreateParameter("@SourceSequence", sourceSequence.Sequence, SqlDbType.Int),
                        CreateParameter("@BusinessDate", businessDate, SqlDbType.DateTime)
                    });
            }
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        private TResult Execute<TResult>(string query, SqlCeParameter[] parameters, Func<SqlCeCommand, TResult> run)
        {
            lock (_lock)
            {
                using (var command = new SqlCeCommand(query, _connection))
                {
                    // A transaction that was committed or rolled back no longer has a connection.
                    if (_transaction?.Connection != null)
                    {
                        command.Transaction = _transaction;
                    }

                    command.Parameters.AddRange(parameters);
                    // run executes inside the using and the lock, so the command and any reader it
                    // opens finish before the command is disposed and the lock is released.
                    return run(command);
                }
            }
        }
    }
}
