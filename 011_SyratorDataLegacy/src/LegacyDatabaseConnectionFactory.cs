/*
 * Builds unopened SqlConnection objects for the global database and for per-group and per-location
 * databases, taking each connection string from the injected string factory. Every call creates a
 * new connection that the caller must open and dispose, and nothing is cached here.
 */
using System;
using System.Data.SqlClient;

namespace Syrator.Data.Legacy
{
	/// <summary>
	/// See <see cref="ILegacyDatabaseConnectionFactory"/>.
	/// </summary>
	public class LegacyDatabaseConnectionFactory : ILegacyDatabaseConnectionFactory
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LegacyDatabaseConnectionFactory(ILegacyDatabaseConnectionStringFactory connectionStringFactory)
		{
			// A missing string factory fails at construction instead of on the first connection
			// request.
			_connectionStringFactory = connectionStringFactory ?? throw new ArgumentNullException(nameof(connectionStringFactory));
		}



		private ILegacyDatabaseConnectionStringFactory _connectionStringFactory;



		/// <inheritdoc />
		public SqlConnection GetGlobalDatabaseConnection()
		{
			return new SqlConnection(_connectionStringFactory.GetGlobalDatabaseConnectionString());
		}

		/// <inheritdoc />
		public SqlConnection GetGroupDatabaseConnection(Guid groupId)
		{
			return new SqlConnection(_connectionStringFactory.GetGroupDatabaseConnectionString(groupId));
		}

		/// <inheritdoc />
		public SqlConnection GetLocationDatabaseConnection(Guid locationId)
		{
			return new SqlConnection(_connectionStringFactory.GetLocationDatabaseConnectionString(locationId));
		}
	}
}
