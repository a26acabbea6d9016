/*
 * Fills the SQLite connection string from the IConfiguration entry named in the persistence
 * options, then validates the result after all configuration has run. Configure leaves any earlier
 * value when the named entry is blank or missing. PostConfigure throws if the final value is still
 * blank, so a wrong name surfaces when the options are first resolved.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Syrator.InStoreDataMesh.TerminalComponents.Persistence
{
	public class SqliteConnectionFactoryOptionsConfigurer : IConfigureOptions<SqliteConnectionFactoryOptions>, IPostConfigureOptions<SqliteConnectionFactoryOptions>
	{
		private readonly IConfiguration _configuration;
		private readonly InStoreDataPersistenceOptions _options;

		public SqliteConnectionFactoryOptionsConfigurer(IConfiguration configuration, IOptions<InStoreDataPersistenceOptions> options)
		{
			_configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));

			if (options?.Value == null)
			{
				throw new ArgumentNullException(nameof(options));
			}

			_options = options.Value;
		}

		public void Configure(SqliteConnectionFactoryOptions options)
		{
			// GetConnectionString reads the entry with this name under the ConnectionStrings
			// section.
			var connectionString = _configuration.GetConnectionString(_options.ConnectionStringName);
			if (!string.IsNullOrWhiteSpace(connectionString))
			{
				options.ConnectionString = connectionString;
			}
		}

		/// <inheritdoc />
		public void PostConfigure(string name, SqliteConnectionFactoryOptions options)
		{
			// Runs for every named options instance, ignoring the name, after all Configure steps
			// have finished.
			if (string.IsNullOrWhiteSpace(options.ConnectionString))
			{
				throw new InvalidOperationException("Invalid connection string.");
			}
		}
	}
}
