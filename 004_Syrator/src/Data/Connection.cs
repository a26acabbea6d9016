/*
 * Owns one SqlConnection and the retry handler that opening, database changes and every command it
 * creates all go through. The database named by the connection string is kept as the default at
 * construction, before any database change. Close and Dispose both release the SqlConnection.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Syrator.Data
{
	public class Connection : IConnection, IDisposable
	{
		private SqlConnection _connection;
		private readonly string _defaultDatabase;

		private readonly IRetryHandler _retryHandler;

		public string Database
		{
			get { return _connection.Database; }
		}

		public string DefaultDatabase
		{
			get { return _defaultDatabase; }
		}

		internal bool IsOpen
		{
			get { return _connection.State == ConnectionState.Open; }
		}

		internal SqlConnection UnderlyingConnection
		{
			get { return _connection;}
		}

		public Connection(string connectionString, IRetryHandler retryHandler)
		{
			_retryHandler = retryHandler ?? throw new ArgumentNullException("retryHandler");
			_connection = new SqlConnection(connectionString);
			// Read before opening, so this is the database named in the connection string.
			_defaultDatabase = _connection.Database;
		}

		public void ChangeDatabase(string database)
		{
			try
			{
				_retryHandler.Do(() =>
				{
					_connection.ChangeDatabase(database);
					// The value is discarded; it exists only so the call fits the retry handler's
					// Func<T> signature.
					return true;
				}, "ChangeDatabase", _connection);
			}
			catch (SqlException e)
			{
				// Number 911 indicates the requested database does not exist or is unavailable.
				if (e.Number == 911)
					throw new InvalidDatabaseException();

				// A bare throw keeps the original stack trace for every error other than 911.
				throw;
			}
		}

		public Command CreateCommand(string text, int timeout = 0)
		{
			return Command.CreateCommand(text, this, _retryHandler, timeout);
		}

		public Command CreateStoredProcedure(string name, int timeout = 0)
		{
			return Command.CreateStoredProcedure(name, this, _retryHandler, timeout);
		}

		public void Close()
		{
			Dispose();
		}

		public void Dispose()
		{
			if (_connection != null)
			{
				_connection.Dispose();
				_connection = null;
			}
		}

		public void Open()
		{
			_retryHandler.OpenOrRetry(_connection);
		}
	}
}
