/*
 * Wires the upgrade service client into dependency injection. The options go to a configuration
 * provider, then JsonHttpClient and each provider interface are registered as transient. Every
 * registration uses TryAdd, so any service the host has already registered keeps its existing
 * implementation.
 */
using Syrator.AuthorizationService.Client;
using Syrator.Extensions.Configuration;
using Syrator.UpgradeService.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Syrator.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the upgrade service providers with the given options; the host registers the
        /// HttpClient and the ISecurityTokenProvider that JsonHttpClient takes.
        /// </summary>
        public static IServiceCollection AddUpgradeServiceClient(this IServiceCollection serviceCollection, UpgradeServiceClientOptions options)
        {
            serviceCollection.AddConfigurationProvider(options);
            // Transient, so each resolved provider gets its own JsonHttpClient instance.
            serviceCollection.TryAddTransient<JsonHttpClient>();
            RegisterProviderFactories(serviceCollection);
            return serviceCollection;
        }

        /// <summary>
        /// The provider constructors read the base URL from configuration. Any problem with the
        /// configured URL therefore shows up when a provider is resolved, not when it is
        /// registered.
        /// </summary>
        private static void RegisterProviderFactories(IServiceCollection serviceCollection)
        {
            serviceCollection.TryAddTransient<IMaintenanceServiceStatusProvider, MaintenanceServiceStatusProvider>();
            serviceCollection.TryAddTransient<IMaintenanceUpgradeRecordProvider, MaintenanceUpgradeRecordProvider>();
            serviceCollection.TryAddTransient<IUpgradeRecordProvider, UpgradeRecordProvider>();
            serviceCollection.TryAddTransient<IUpdateProvider, UpdateProvider>();
            serviceCollection.TryAddTransient<ILocationTopologyProvider, LocationTopologyProvider>();
            serviceCollection.TryAddTransient<IDownloadStatusProvider, DownloadStatusProvider>();
            serviceCollection.TryAddTransient<IPatchRecordProvider, PatchRecordProvider>();
            serviceCollection.TryAddTransient<IBmsStatusGridProvider, BmsStatusGridProvider>();
            serviceCollection.TryAddTransient<IStackTopologyProvider, StackTopologyProvider>();
            serviceCollection.TryAddTransient<IMaintenancePatchRecordProvider, MaintenancePatchRecordProvider>();
        }
    }
}
