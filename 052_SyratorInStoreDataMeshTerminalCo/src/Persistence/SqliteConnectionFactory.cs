/*
 * Creates a new, unopened SQLite connection from the connection string read once from options at
 * construction. Each call returns a separate connection that the caller must open and dispose.
 */
using System;
using System.Data.SQLite;
using Microsoft.Extensions.Options;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	/// <inheritdoc cref="ISqliteConnectionFactory"/>
	public class SqliteConnectionFactory : ISqliteConnectionFactory
	{
		private readonly SqliteConnectionFactoryOptions _options;

		public SqliteConnectionFactory(IOptions<SqliteConnectionFactoryOptions> options)
		{
			if (options?.Value == null)
			{
				throw new ArgumentNullException(nameof(options));
			}

			_options = options.Value;
		}

		public SQLiteConnection Create()
		{
			return new SQLiteConnection(_options.ConnectionString);
		}
	}
}
