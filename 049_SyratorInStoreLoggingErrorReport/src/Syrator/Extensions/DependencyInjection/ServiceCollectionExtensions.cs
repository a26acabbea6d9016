/*
 * Registers the error reporting components: options bound and validated from configuration, SQLite
 * persistence, the monitor, the queue, the task factory and the service.
 */
using Syrator.InStore.Logging.ErrorReporting;
using Syrator.InStore.Logging.ErrorReporting.Persistence;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Syrator.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        public static IServiceCollection AddInStoreErrorReporting(
            this IServiceCollection serviceCollection)
        {
            serviceCollection.AddOptions();
            // ErrorReportingOptionsConfigurer is registered under both options interfaces, so the
            // section is bound first and validated after all configuration steps.
            serviceCollection.AddTransient<IConfigureOptions<ErrorReportingOptions>, ErrorReportingOptionsConfigurer>();
            serviceCollection.AddTransient<IPostConfigureOptions<ErrorReportingOptions>, ErrorReportingOptionsConfigurer>();

            serviceCollection.AddTransient<ISchemaMigrator, SchemaMigrator>();
            serviceCollection.AddTransient<ISqliteConnectionFactory, SqliteConnectionFactory>();
            serviceCollection.AddTransient<ICriticalErrorRepository, CriticalErrorRepository>();

            // The monitor and the queue are singletons, so the queue the monitor starts and stops
            // is the same instance everywhere; the other services are transient.
            serviceCollection.AddSingleton<IErrorReportingMonitor, ErrorReportingMonitor>();

            serviceCollection.AddSingleton<IReportingTaskQueue, ReportingTaskQueue>();
            serviceCollection.AddTransient<IReportingTaskFactory, ReportingTaskFactory>();

            serviceCollection.AddTransient<IErrorReportingService, ErrorReportingService>();

            return serviceCollection;
        }
    }
}
