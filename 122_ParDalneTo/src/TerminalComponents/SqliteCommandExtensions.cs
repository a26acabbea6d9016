/*
 * Fluent helpers that add a named parameter to a SQLite command and return the command for
 * chaining, mapping a null value to DBNull.Value, which ADO.NET uses for SQL NULL.
 */
using Microsoft.Data.Sqlite;

namespace Par.DalneTo.TerminalComponents
{
    internal static class SqliteCommandExtensions
    {
        public static SqliteCommand AddParameter(this SqliteCommand command, string name, object? value)
        {
            command.Parameters.AddWithValue(name, value ?? System.DBNull.Value);
            return command;
        }

        /// <summary>
        /// This overload fixes the SqliteType instead of leaving it to be inferred from the value,
        /// which matters when the value is null.
        /// </summary>
        public static SqliteCommand AddParameter(this SqliteCommand command, string name, object? value, SqliteType type)
        {
            command.Parameters.Add(name, type).Value = value ?? System.DBNull.Value;
            return command;
        }
    }
}
