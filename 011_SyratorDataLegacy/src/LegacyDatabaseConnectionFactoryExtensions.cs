using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Syrator.Extensions.SqlClient;

namespace Syrator.Data.Legacy
{
	/// <summary>
	/// Extensions for <see cref="ILegacyDatabaseConnectionFactory"/>.
	/// </summary>
	public static class LegacyDatabaseConnectionFactoryExtensions
	{
		#region Helpers
		/// <summary>
		/// Opens before returning so every caller receives a live connection; if Open throws, the
		/// connection is not returned and is not disposed here.
		/// </summary>
		private static SqlConnection CreateAndOpenGlobalConnection(this ILegacyDatabaseConnectionFactory factory)
		{
			var connection = factory.GetGlobalDatabaseConnection();
			connection.Open();
			return connection;
		}
		/// <summary>
		/// Async counterpart of the opener above; ConfigureAwait(false) avoids resuming on a
		/// captured context, which keeps sync-over-async callers from deadlocking.
		/// </summary>
		private static async Task<SqlConnection> CreateAndOpenGlobalConnectionAsync(this ILegacyDatabaseConnectionFactory factory)
		{
			var connection = factory.GetGlobalDatabaseConnection();
			await connection.OpenAsync().ConfigureAwait(false);
			return connection;
		}
		#endregion Helpers

		#region GetGlobalDatabaseConnection
		#region ExecuteNonQueryForGlobal (SqlConnectionExtensions)
		/// <summary>
		/// Executes a command against the legacy global database.
		/// </summary>
		public static void ExecuteNonQueryForGlobal(
			this ILegacyDatabaseConnectionFactory factory,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// The connection lives only for this one command and is disposed on exit, even when
			// the command throws.
			using (var connection = factory.CreateAndOpenGlobalConnection())
			{
				// prepareCommand may be null; it is passed through unchanged, so any parameters or
				// timeout are set by the callee, not here.
				connection.ExecuteNonQuery(
					commandText: commandText,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a command against the legacy global database.
		/// </summary>
		public static async Task ExecuteNonQueryForGlobalAsync(
			this ILegacyDatabaseConnectionFactory factory,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// Awaits the open inside the using header, so the connection is disposed after the
			// awaited command completes rather than when the task is created.
			using (var connection = await factory.CreateAndOpenGlobalConnectionAsync().ConfigureAwait(false))
			{
				// Awaiting before leaving the using block is required; returning the task
				// unawaited would dispose the connection while the command is still running.
				await connection.ExecuteNonQueryAsync(
					commandText: commandText,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteNonQueryStoredProcedureForGlobal (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy global database.
		/// </summary>
		public static void ExecuteNonQueryStoredProcedureForGlobal(
			this ILegacyDatabaseConnectionFactory factory,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// One connection per stored procedure call; nothing is shared between calls, so no
			// transaction spans two helper calls.
			using (var connection = factory.CreateAndOpenGlobalConnection())
			{
				connection.ExecuteNonQueryStoredProcedure(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy global database.
		/// </summary>
		public static async Task ExecuteNonQueryStoredProcedureForGlobalAsync(
			this ILegacyDatabaseConnectionFactory factory,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// The connection is opened and disposed within this call, so the stored procedure must
			// finish before the task completes.
			using (var connection = await factory.CreateAndOpenGlobalConnectionAsync().ConfigureAwait(false))
			{
				await connection.ExecuteNonQueryStoredProcedureAsync(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteQueryForGlobal (SqlConnectionExtensions)
		/// <summary>
		/// Executes a query against the legacy global database.
		/// </summary>
		public static T ExecuteQueryForGlobal<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string commandText,
			Func<SqlDataReader, T> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// processReader runs while the connection is still open; the result it returns must
			// not keep a reference to the reader, because both are closed once this block exits.
			using (var connection = factory.CreateAndOpenGlobalConnection())
			{
				// A null commandBehavior is forwarded as is, leaving the choice of default to the
				// callee.
				return connection.ExecuteQuery(
					commandText: commandText,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior);
			}
		}

		/// <summary>
		/// Asynchronously executes a query asynchronously against the legacy global database.
		/// </summary>
		public static async Task<T> ExecuteQueryForGlobalAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string commandText,
			Func<SqlDataReader, Task<T>> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// The async reader callback is awaited inside the using block, so the connection stays
			// open until the callback's task finishes.
			using (var connection = await factory.CreateAndOpenGlobalConnectionAsync().ConfigureAwait(false))
			{
				// Awaiting here, rather than returning the task, keeps the connection alive until
				// the reader has been fully processed.
				return await connection.ExecuteQueryAsync(
					commandText: commandText,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteQueryStoredProcedureForGlobal (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy global database and projects the result.
		/// </summary>
		public static T ExecuteQueryStoredProcedureForGlobal<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string storedProcedureName,
			Func<SqlDataReader, T> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// Same lifetime rule as the query helpers: the projection must be complete before this
			// block closes the connection.
			using (var connection = factory.CreateAndOpenGlobalConnection())
			{
				return connection.ExecuteQueryStoredProcedure(
					storedProcedureName: storedProcedureName,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy global database and projects the result.
		/// </summary>
		public static async Task<T> ExecuteQueryStoredProcedureForGlobalAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string storedProcedureName,
			Func<SqlDataReader, Task<T>> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// The connection is disposed only after the awaited projection completes, so a lazily
			// evaluated result must be materialised inside processReader.
			using (var connection = await factory.CreateAndOpenGlobalConnectionAsync().ConfigureAwait(false))
			{
				return await connection.ExecuteQueryStoredProcedureAsync(
					storedProcedureName: storedProcedureName,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteScalarForGlobal (SqlConnectionExtensions)
		/// <summary>
		/// Executes a query against the legacy global database and returns its single (scalar) result.
		/// </summary>
		public static T ExecuteScalarForGlobal<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// The scalar conversion to T happens in the callee while this connection is still
			// open.
			using (var connection = factory.CreateAndOpenGlobalConnection())
			{
				return connection.ExecuteScalar<T>(
					commandText: commandText,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a query against the legacy global database and returns its single (scalar) result.
		/// </summary>
		public static async Task<T> ExecuteScalarForGlobalAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// Awaiting keeps the connection open until the scalar value has been read and
			// converted.
			using (var connection = await factory.CreateAndOpenGlobalConnectionAsync().ConfigureAwait(false))
			{
				return await connection.ExecuteScalarAsync<T>(
					commandText: commandText,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteScalarStoredProcedureForGlobal (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy global database and returns its single (scalar) result.
		/// </summary>
		public static T ExecuteScalarStoredProcedureForGlobal<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// A fresh connection per scalar stored procedure call; disposal happens even when the
			// conversion to T throws.
			using (var connection = factory.CreateAndOpenGlobalConnection())
			{
				return connection.ExecuteScalarStoredProcedure<T>(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy global database and returns its single (scalar) result.
		/// </summary>
		public static async Task<T> ExecuteScalarStoredProcedureForGlobalAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// Awaited inside the using block so the connection outlives the stored procedure call.
			using (var connection = await factory.CreateAndOpenGlobalConnectionAsync().ConfigureAwait(false))
			{
				return await connection.ExecuteScalarStoredProcedureAsync<T>(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion
		#endregion

		#region GetGroupDatabaseConnection
		#region Helpers
		/// <summary>
		/// groupId goes to the connection string factory, which throws ArgumentException for an
		/// unknown group before any connection object exists.
		/// </summary>
		private static SqlConnection CreateAndOpenGroupConnection(this ILegacyDatabaseConnectionFactory factory, Guid groupId)
		{
			var connection = factory.GetGroupDatabaseConnection(groupId);
			connection.Open();
			return connection;
		}
		/// <summary>
		/// Resolution of the group's database happens synchronously before the open is awaited, so
		/// an unknown group throws before the first await.
		/// </summary>
		private static async Task<SqlConnection> CreateAndOpenGroupConnectionAsync(this ILegacyDatabaseConnectionFactory factory, Guid groupId)
		{
			var connection = factory.GetGroupDatabaseConnection(groupId);
			await connection.OpenAsync().ConfigureAwait(false);
			return connection;
		}
		#endregion Helpers

		#region ExecuteNonQueryForGroup (SqlConnectionExtensions)
		/// <summary>
		/// Executes a command against the legacy group database specified by groupId.
		/// </summary>
		public static void ExecuteNonQueryForGroup(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// An unknown groupId throws while the using header runs, so nothing is created that
			// would need disposing.
			using (var connection = factory.CreateAndOpenGroupConnection(groupId))
			{
				connection.ExecuteNonQuery(
					commandText: commandText,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a command against the legacy group database specified by groupId.
		/// </summary>
		public static async Task ExecuteNonQueryForGroupAsync(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// The group connection is opened asynchronously and disposed after the awaited command
			// finishes.
			using (var connection = await factory.CreateAndOpenGroupConnectionAsync(groupId).ConfigureAwait(false))
			{
				// Awaited inside the using block so the command completes before the group
				// connection is disposed.
				await connection.ExecuteNonQueryAsync(
					commandText: commandText,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteNonQueryStoredProcedureForGroup (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy group database specified by groupId.
		/// </summary>
		public static void ExecuteNonQueryStoredProcedureForGroup(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// One short-lived connection to the group database per stored procedure call.
			using (var connection = factory.CreateAndOpenGroupConnection(groupId))
			{
				connection.ExecuteNonQueryStoredProcedure(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy group database specified by groupId.
		/// </summary>
		public static async Task ExecuteNonQueryStoredProcedureForGroupAsync(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// The group connection stays open until the awaited stored procedure completes.
			using (var connection = await factory.CreateAndOpenGroupConnectionAsync(groupId).ConfigureAwait(false))
			{
				await connection.ExecuteNonQueryStoredProcedureAsync(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteQueryForGroup (SqlConnectionExtensions)
		/// <summary>
		/// Executes a query against the legacy group database specified by groupId.
		/// </summary>
		public static T ExecuteQueryForGroup<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string commandText,
			Func<SqlDataReader, T> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// processReader must finish reading before return, because the group connection closes
			// when this block exits.
			using (var connection = factory.CreateAndOpenGroupConnection(groupId))
			{
				return connection.ExecuteQuery(
					commandText: commandText,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior);
			}
		}

		/// <summary>
		/// Asynchronously executes a query asynchronously against the legacy group database specified by groupId.
		/// </summary>
		public static async Task<T> ExecuteQueryForGroupAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string commandText,
			Func<SqlDataReader, Task<T>> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// The async reader callback is awaited while the group connection is still open.
			using (var connection = await factory.CreateAndOpenGroupConnectionAsync(groupId).ConfigureAwait(false))
			{
				return await connection.ExecuteQueryAsync(
					commandText: commandText,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteQueryStoredProcedureForGroup (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy group database specified by groupId and projects the result.
		/// </summary>
		public static T ExecuteQueryStoredProcedureForGroup<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string storedProcedureName,
			Func<SqlDataReader, T> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// The projection result must not depend on the reader after return; the group
			// connection is closed then.
			using (var connection = factory.CreateAndOpenGroupConnection(groupId))
			{
				return connection.ExecuteQueryStoredProcedure(
					storedProcedureName: storedProcedureName,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy group database specified by groupId and projects the result.
		/// </summary>
		public static async Task<T> ExecuteQueryStoredProcedureForGroupAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string storedProcedureName,
			Func<SqlDataReader, Task<T>> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// Disposal waits for the awaited projection, so the reader is valid for the whole
			// callback.
			using (var connection = await factory.CreateAndOpenGroupConnectionAsync(groupId).ConfigureAwait(false))
			{
				return await connection.ExecuteQueryStoredProcedureAsync(
					storedProcedureName: storedProcedureName,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteScalarForGroup (SqlConnectionExtensions)
		/// <summary>
		/// Executes a query against the legacy group database specified by groupId and returns its single (scalar) result.
		/// </summary>
		public static T ExecuteScalarForGroup<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// A fresh group connection is opened for the single value and closed immediately
			// afterwards.
			using (var connection = factory.CreateAndOpenGroupConnection(groupId))
			{
				return connection.ExecuteScalar<T>(
					commandText: commandText,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a query against the legacy group database specified by groupId and returns its single (scalar) result.
		/// </summary>
		public static async Task<T> ExecuteScalarForGroupAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// Awaiting keeps the group connection open until the scalar has been read.
			using (var connection = await factory.CreateAndOpenGroupConnectionAsync(groupId).ConfigureAwait(false))
			{
				return await connection.ExecuteScalarAsync<T>(
					commandText: commandText,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteScalarStoredProcedureForGroup (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy group database specified by groupId and returns its single (scalar) result.
		/// </summary>
		public static T ExecuteScalarStoredProcedureForGroup<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// The connection is disposed even when the stored procedure or the conversion to T
			// throws.
			using (var connection = factory.CreateAndOpenGroupConnection(groupId))
			{
				return connection.ExecuteScalarStoredProcedure<T>(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy group database specified by groupId and returns its single (scalar) result.
		/// </summary>
		public static async Task<T> ExecuteScalarStoredProcedureForGroupAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid groupId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// Awaited inside the using block so the group connection outlives the call.
			using (var connection = await factory.CreateAndOpenGroupConnectionAsync(groupId).ConfigureAwait(false))
			{
				return await connection.ExecuteScalarStoredProcedureAsync<T>(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion
		#endregion

		#region GetLocationDatabaseConnection
		#region Helpers
		/// <summary>
		/// locationId is resolved through the string factory, which throws ArgumentException for an
		/// unknown location before any connection is created.
		/// </summary>
		private static SqlConnection CreateAndOpenLocationConnection(this ILegacyDatabaseConnectionFactory factory, Guid locationId)
		{
			var connection = factory.GetLocationDatabaseConnection(locationId);
			connection.Open();
			return connection;
		}
		/// <summary>
		/// The location lookup runs synchronously before the awaited open, so an unknown location
		/// throws before the first await.
		/// </summary>
		private static async Task<SqlConnection> CreateAndOpenLocationConnectionAsync(this ILegacyDatabaseConnectionFactory factory, Guid locationId)
		{
			var connection = factory.GetLocationDatabaseConnection(locationId);
			await connection.OpenAsync().ConfigureAwait(false);
			return connection;
		}
		#endregion Helpers

		#region ExecuteNonQueryForLocation (SqlConnectionExtensions)
		/// <summary>
		/// Executes a command against the legacy location database specified by locationId.
		/// </summary>
		public static void ExecuteNonQueryForLocation(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// An unknown locationId throws in the using header, leaving nothing to dispose.
			using (var connection = factory.CreateAndOpenLocationConnection(locationId))
			{
				connection.ExecuteNonQuery(
					commandText: commandText,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a command against the legacy location database specified by locationId.
		/// </summary>
		public static async Task ExecuteNonQueryForLocationAsync(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// The location connection is disposed only after the awaited command completes.
			using (var connection = await factory.CreateAndOpenLocationConnectionAsync(locationId).ConfigureAwait(false))
			{
				await connection.ExecuteNonQueryAsync(
					commandText: commandText,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteNonQueryStoredProcedureForLocation (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy location database specified by locationId.
		/// </summary>
		public static void ExecuteNonQueryStoredProcedureForLocation(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// One short-lived connection to the location database per stored procedure call.
			using (var connection = factory.CreateAndOpenLocationConnection(locationId))
			{
				connection.ExecuteNonQueryStoredProcedure(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy location database specified by locationId.
		/// </summary>
		public static async Task ExecuteNonQueryStoredProcedureForLocationAsync(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// The location connection stays open until the awaited stored procedure finishes.
			using (var connection = await factory.CreateAndOpenLocationConnectionAsync(locationId).ConfigureAwait(false))
			{
				await connection.ExecuteNonQueryStoredProcedureAsync(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteQueryForLocation (SqlConnectionExtensions)
		/// <summary>
		/// Executes a query against the legacy location database specified by locationId.
		/// </summary>
		public static T ExecuteQueryForLocation<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string commandText,
			Func<SqlDataReader, T> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// processReader must consume everything it needs before return; the location
			// connection closes on exit.
			using (var connection = factory.CreateAndOpenLocationConnection(locationId))
			{
				return connection.ExecuteQuery(
					commandText: commandText,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior);
			}
		}

		/// <summary>
		/// Asynchronously executes a query asynchronously against the legacy location database specified by locationId.
		/// </summary>
		public static async Task<T> ExecuteQueryForLocationAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string commandText,
			Func<SqlDataReader, Task<T>> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// The async reader callback completes before the location connection is disposed.
			using (var connection = await factory.CreateAndOpenLocationConnectionAsync(locationId).ConfigureAwait(false))
			{
				return await connection.ExecuteQueryAsync(
					commandText: commandText,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteQueryStoredProcedureForLocation (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy location database specified by locationId and projects the result.
		/// </summary>
		public static T ExecuteQueryStoredProcedureForLocation<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string storedProcedureName,
			Func<SqlDataReader, T> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// Any deferred projection must be materialised inside processReader; the reader is
			// gone after this block.
			using (var connection = factory.CreateAndOpenLocationConnection(locationId))
			{
				return connection.ExecuteQueryStoredProcedure(
					storedProcedureName: storedProcedureName,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy location database specified by locationId and projects the result.
		/// </summary>
		public static async Task<T> ExecuteQueryStoredProcedureForLocationAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string storedProcedureName,
			Func<SqlDataReader, Task<T>> processReader,
			Action<SqlCommand> prepareCommand = null,
			CommandBehavior? commandBehavior = null)
		{
			// Disposal waits for the awaited projection over the location database.
			using (var connection = await factory.CreateAndOpenLocationConnectionAsync(locationId).ConfigureAwait(false))
			{
				return await connection.ExecuteQueryStoredProcedureAsync(
					storedProcedureName: storedProcedureName,
					processReader: processReader,
					prepareCommand: prepareCommand,
					commandBehavior: commandBehavior)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteScalarForLocation (SqlConnectionExtensions)
		/// <summary>
		/// Executes a query against the legacy location database specified by locationId and returns its single (scalar) result.
		/// </summary>
		public static T ExecuteScalarForLocation<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// A fresh location connection is opened for one value and closed straight after.
			using (var connection = factory.CreateAndOpenLocationConnection(locationId))
			{
				return connection.ExecuteScalar<T>(
					commandText: commandText,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a query against the legacy location database specified by locationId and returns its single (scalar) result.
		/// </summary>
		public static async Task<T> ExecuteScalarForLocationAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string commandText,
			Action<SqlCommand> prepareCommand = null)
		{
			// Awaiting keeps the location connection open until the scalar is read.
			using (var connection = await factory.CreateAndOpenLocationConnectionAsync(locationId).ConfigureAwait(false))
			{
				return await connection.ExecuteScalarAsync<T>(
					commandText: commandText,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion

		#region ExecuteScalarStoredProcedureForLocation (SqlConnectionExtensions)
		/// <summary>
		/// Executes a stored procedure against the legacy location database specified by locationId and returns its single (scalar) result.
		/// </summary>
		public static T ExecuteScalarStoredProcedureForLocation<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// Disposed even if the stored procedure or the conversion to T throws.
			using (var connection = factory.CreateAndOpenLocationConnection(locationId))
			{
				return connection.ExecuteScalarStoredProcedure<T>(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand);
			}
		}

		/// <summary>
		/// Asynchronously executes a stored procedure against the legacy location database specified by locationId and returns its single (scalar) result.
		/// </summary>
		public static async Task<T> ExecuteScalarStoredProcedureForLocationAsync<T>(
			this ILegacyDatabaseConnectionFactory factory,
			Guid locationId,
			string storedProcedureName,
			Action<SqlCommand> prepareCommand = null)
		{
			// Awaited inside the using block so the location connection outlives the call.
			using (var connection = await factory.CreateAndOpenLocationConnectionAsync(locationId).ConfigureAwait(false))
			{
				return await connection.ExecuteScalarStoredProcedureAsync<T>(
					storedProcedureName: storedProcedureName,
					prepareCommand: prepareCommand)
					.ConfigureAwait(false);
			}
		}
		#endregion
		#endregion
	}
}
