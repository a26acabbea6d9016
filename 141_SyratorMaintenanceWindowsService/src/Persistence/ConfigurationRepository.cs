/*
 * Stores one service configuration as an encrypted JSON string in a SQLite table, which
 * SchemaMigrator creates with Id, Data and Modified columns. A read takes the first row,
 * unprotects its Data and deserializes it. A write serializes and protects first, then updates the
 * existing row or inserts a new one. Each call gets its own connection from the factory and
 * disposes it at the end, so no connection state is shared between calls.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using Syrator.Maintenance.WindowsService.Configurations;
using Syrator.Maintenance.WindowsService.Encryption;
using Dapper;
using Newtonsoft.Json;

namespace Syrator.Maintenance.WindowsService.Persistence
{
    public class ConfigurationRepository : IConfigurationRepository
    {
        /// <summary>
        /// SchemaMigrator builds the table under this same name, so changing this value changes
        /// where both of them look.
        /// </summary>
        public static string TableName = "Configuration";

        private readonly IDataProtector _dataProtector;
        private readonly ISqliteConnectionFactory _sqliteConnectionFactory;

        public ConfigurationRepository(ISqliteConnectionFactory sqliteConnectionFactory, IDataProtector dataProtector)
        {
            _sqliteConnectionFactory = sqliteConnectionFactory ?? throw new ArgumentNullException(nameof(sqliteConnectionFactory));
            _dataProtector = dataProtector ?? throw new ArgumentNullException(nameof(dataProtector));
        }

        public async Task<MaintenanceServiceConfiguration> GetMaintenanceServiceConfigurationAsync()
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                // An empty table gives null here, and the method then returns null rather than a
                // default configuration.
                var data = (await connection.QueryAsync($"SELECT * FROM [{TableName}]")).FirstOrDefault();

                return (data != null)
                    ? JsonConvert.DeserializeObject<MaintenanceServiceConfiguration>(_dataProtector.Unprotect(data.Data))
                    : null;
            }
        }

        public async Task UpsertMaintenanceServiceConfigurationAsync(MaintenanceServiceConfiguration configuration)
        {
            using (var connection = _sqliteConnectionFactory.Create())
            {
                var data = _dataProtector.Protect(JsonConvert.SerializeObject(configuration));
                // Only the first row's Id is looked up, so repeated upserts keep rewriting that
                // one row instead of adding rows.
                var existing = (await connection.QueryAsync($"SELECT Id FROM [{TableName}]")).FirstOrDefault();

                var queryCommand = (existing != null)
                    ? new CommandDefinition($"UPDATE [{TableName}] SET Data = @Data, Modified = CURRENT_TIMESTAMP WHERE Id = @Id", new { Data = data, existing.Id })
                    : new CommandDefinition($"INSERT INTO [{TableName}] (Data) VALUES (@Data)", new { Data = data });

                await connection.ExecuteAsync(queryCommand);
            }
        }
    }
}
