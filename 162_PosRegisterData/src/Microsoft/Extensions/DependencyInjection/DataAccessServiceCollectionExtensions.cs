/*
 * Registers the data-access services. The journal event log connection factory, schema manager and
 * repository, the persistence commands repository and the open-generic key-value repository are
 * transient, so each resolution builds a new one. The key-value schema manager is a singleton, so
 * everything that resolves it shares one instance and the connection it caches.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Pos.Register.Data.DataAccess;
using Pos.Register.Data.Schema;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class DataAccessServiceCollectionExtensions
    {
        public static IServiceCollection AddDataAccessServices(this IServiceCollection serviceCollection)
        {
            return serviceCollection
                .AddOptions()
                .AddTransient<IJournalEventLogConnectionFactory, JournalEventLogConnectionFactory>()
                .AddTransient<IJournalEventLogSchemaManager, JournalEventLogSchemaManager>()
                .AddTransient<IJournalEventLogRepository, JournalEventLogRepository>()
                // the register's key-value store (PosRegister.db), its tables created once
                .AddSingleton<IRegisterKeyValueSchemaManager>(provider =>
                {
                    var schemaManager = new RegisterKeyValueSchemaManager(provider.GetRequiredService<ILogger<IKeyValueSchemaManager>>());
                    // Initialize runs inside the factory, so the first resolution creates the
                    // tables and runs the migration before any consumer receives the manager.
                    schemaManager.Initialize();
                    return schemaManager;
                })
                .AddTransient(typeof(IRegisterKeyValueRepository<>), typeof(RegisterKeyValueRepository<>))
                .AddTransient<IPersistenceCommandsRepository, PersistenceCommandsRepository>();
        }
    }
}
