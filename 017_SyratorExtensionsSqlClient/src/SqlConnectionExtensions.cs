/*
 * Extension methods on an existing SqlConnection that build a text or stored-procedure command,
 * let the caller configure it, run it, and dispose it. The optional prepareCommand callback runs
 * between creating and executing the command, which is where parameters such as the
 * SqlCommandExtensions chain get attached. Query methods give the open reader to a caller-supplied
 * function and return that function's result, and scalar methods cast the first value of the
 * result. None of these methods opens or closes the connection, so the caller must open it first
 * and owns its lifetime.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace Syrator.Extensions.SqlClient
{
    public static class SqlConnectionExtensions
    {
        /// <summary>
        /// The command is bound to this connection but does not own it; disposing the command
        /// leaves the connection open.
        /// </summary>
        public static SqlCommand CreateTextCommand(this SqlConnection connection, string commandText)
        {
            var command = connection.CreateCommand();
            command.CommandText = commandText;
            command.CommandType = CommandType.Text;

            return command;
        }

        public static SqlCommand CreateStoredProcedureCommand(this SqlConnection connection, string storedProcedureName)
        {
            var command = connection.CreateCommand();
            command.CommandText = storedProcedureName;
            command.CommandType = CommandType.StoredProcedure;

            return command;
        }

        /// <summary>
        /// Runs the text and ignores the affected-row count that ExecuteNonQuery returns.
        /// </summary>
        public static void ExecuteNonQuery(this SqlConnection connection, string commandText, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateTextCommand(commandText))
            {
                // The callback must run before execution, because parameters added afterwards
                // would not take part in this call; a null callback simply runs the command with
                // no parameters.
                prepareCommand?.Invoke(command);

                command.ExecuteNonQuery();
            }
        }

        public static async Task ExecuteNonQueryAsync(this SqlConnection connection, string commandText, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateTextCommand(commandText))
            {
                prepareCommand?.Invoke(command);

                // ConfigureAwait(false) resumes without the captured synchronization context, so
                // the command's disposal can run on any thread.
                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        public static void ExecuteNonQueryStoredProcedure(this SqlConnection connection, string storedProcedureName, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateStoredProcedureCommand(storedProcedureName))
            {
                prepareCommand?.Invoke(command);

                command.ExecuteNonQuery();
            }
        }

        public static async Task ExecuteNonQueryStoredProcedureAsync(this SqlConnection connection, string storedProcedureName, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateStoredProcedureCommand(storedProcedureName))
            {
                prepareCommand?.Invoke(command);

                await command.ExecuteNonQueryAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The reader lives only for the duration of processReader. Any data must be copied out
        /// inside the callback, because a returned reader or a lazily read sequence is used after
        /// disposal.
        /// </summary>
        public static T ExecuteQuery<T>(this SqlConnection connection, string commandText, Func<SqlDataReader, T> processReader, Action<SqlCommand> prepareCommand = null, CommandBehavior? commandBehavior = null)
        {
            using (var command = connection.CreateTextCommand(commandText))
            {
                prepareCommand?.Invoke(command);

                // With no behavior given, the parameterless ExecuteReader overload is used;
                // passing a behavior such as CommandBehavior.SingleRow selects the other overload.
                using (var reader = commandBehavior.HasValue ? command.ExecuteReader(commandBehavior.Value) : command.ExecuteReader())
                {
                    return processReader(reader);
                }
            }
        }

        public static async Task<T> ExecuteQueryAsync<T>(this SqlConnection connection, string commandText, 
            Func<SqlDataReader, Task<T>> processReader, Action<SqlCommand> prepareCommand = null, CommandBehavior? commandBehavior = null)
        {
            using (var command = connection.CreateTextCommand(commandText))
            {
                prepareCommand?.Invoke(command);

                // The ternary picks which task to create, then one await covers both branches.
                using (var reader = await (commandBehavior.HasValue ? command.ExecuteReaderAsync(commandBehavior.Value) : command.ExecuteReaderAsync()).ConfigureAwait(false))
                {
                    // The processing task is awaited inside both using blocks, so the reader and
                    // command stay alive until the caller's async reading finishes.
                    return await processReader(reader).ConfigureAwait(false);
                }
            }
        }

        public static T ExecuteQueryStoredProcedure<T>(this SqlConnection connection, string storedProcedureName, Func<SqlDataReader, T> processReader, Action<SqlCommand> prepareCommand = null, CommandBehavior? commandBehavior = null)
        {
            using (var command = connection.CreateStoredProcedureCommand(storedProcedureName))
            {
                prepareCommand?.Invoke(command);

                using (var reader = commandBehavior.HasValue ? command.ExecuteReader(commandBehavior.Value) : command.ExecuteReader())
                {
                    return processReader(reader);
                }
            }
        }

        public static async Task<T> ExecuteQueryStoredProcedureAsync<T>(this SqlConnection connection, string storedProcedureName, 
            Func<SqlDataReader, Task<T>> processReader, Action<SqlCommand> prepareCommand = null, CommandBehavior? commandBehavior = null)
        {
            using (var command = connection.CreateStoredProcedureCommand(storedProcedureName))
            {
                prepareCommand?.Invoke(command);

                using (var reader = await (commandBehavior.HasValue ? command.ExecuteReaderAsync(commandBehavior.Value) : command.ExecuteReaderAsync()).ConfigureAwait(false))
                {
                    return await processReader(reader).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// ExecuteScalar yields the first column of the first row, and (T) is a plain cast of that
        /// object.
        /// </summary>
        public static T ExecuteScalar<T>(this SqlConnection connection, string commandText, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateTextCommand(commandText))
            {
                prepareCommand?.Invoke(command);

                // When no row comes back the result is null, which casts to a reference or
                // nullable T but throws for a non-nullable value type. A NULL column yields
                // DBNull, and an int column read as long throws, because unboxing needs the exact
                // type.
                return (T)command.ExecuteScalar();
            }
        }

        public static async Task<T> ExecuteScalarAsync<T>(this SqlConnection connection, string commandText, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateTextCommand(commandText))
            {
                prepareCommand?.Invoke(command);

                // The cast applies to the awaited object, so the same null, DBNull and exact-type
                // rules as the synchronous version hold.
                return (T) await command.ExecuteScalarAsync().ConfigureAwait(false);
            }
        }

        public static T ExecuteScalarStoredProcedure<T>(this SqlConnection connection, string storedProcedureName, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateStoredProcedureCommand(storedProcedureName))
            {
                prepareCommand?.Invoke(command);

                return (T) command.ExecuteScalar();
            }
        }

        public static async Task<T> ExecuteScalarStoredProcedureAsync<T>(this SqlConnection connection, string storedProcedureName, Action<SqlCommand> prepareCommand = null)
        {
            using (var command = connection.CreateStoredProcedureCommand(storedProcedureName))
            {
                prepareCommand?.Invoke(command);

                return (T)await command.ExecuteScalarAsync().ConfigureAwait(false);
            }
        }
    }
}
