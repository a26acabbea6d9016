/*
 * Registers the register application's data feed services in a dependency injection container. It
 * builds the feed options from the static Windows client, then plugs the register's credentials,
 * configuration, feature flag, in-store data and terminal state providers into the data feed.
 * Several concrete singletons are also exposed through interfaces by factories that resolve the
 * concrete type, so each interface yields the same instance. Some dependencies come from static
 * instances or the global Syrator service provider rather than from the container being built.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Syrator.Services;
using Microsoft.Extensions.DependencyInjection;
using Par.DalneTo.TerminalComponents;
using Par.Extensions.DependencyInjection;
using Pos.Register.DalneTo;
using Pos.Register.DalneTo.Mappers;
using Pos.Register.DataLake;
using Pos.Register.DataTracking;
using Pos.Windows;
using Pos.Windows.Service;

// ReSharper disable once CheckNamespace
namespace Syrator.Extensions.DependencyInjection
{
    /// <summary>
    /// This class contains extension methods for working with the IServiceCollection interface.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class DalneToServiceCollectionExtensions
    {
        /// <summary>
        /// Returns the same collection so further registrations can be chained.
        /// </summary>
        public static IServiceCollection AddDalneTo(
            this IServiceCollection services)
        {
            // Reads location and terminal id from the static client interface at the moment the
            // delegate runs, so that client must be usable by then.
            void BuildOptions(DataFeedOptions options)
            {
                options.LocationId = PosWindowsClient.ClientInterface.LocationId;
                options.TerminalId = PosWindowsClient.ClientInterface.CurrentTerminalId;
                // ReSharper disable once PossibleNullReferenceException
                // The version should never be null.
                options.TerminalVersion = typeof(DalneToServiceCollectionExtensions)
                    .Assembly
                    .GetName()
                    .Version
                    .ToString(3);
            }

            // Because the credentials and configuration providers are both registered as
            // IInStoreFrontendServiceDependent, resolving all of them returns both. Resolving a
            // single one returns the last registration, the configuration provider. The state
            // provider likewise serves both the feed's terminal state provider and
            // IRegisterStateProvider from one instance.
            return services
                .AddDalneTo(BuildOptions)
                .AddDataFeedAwsCredentialsProvider(
                    i => i.GetRequiredService<DataFeedAwsCredentialsProvider>())
                .AddDataFeedConfigurationProvider(
                    i => i.GetRequiredService<DataFeedConfigurationProvider>())
                .AddDataFeedFeatureFlagProvider(CreateFeatureFlagProvider)
                .AddDataFeedInStoreDataProvider<Pos.Register.DalneTo.InStoreDataProvider>()
                .AddDataFeedTerminalStateProvider(
                    i => i.GetRequiredService<RegisterStateProvider>())
                .AddSingleton<DataFeedAwsCredentialsProvider>()
                .AddSingleton<IInStoreFrontendServiceDependent>(
                    i => i.GetRequiredService<DataFeedAwsCredentialsProvider>())
                .AddSingleton<DataFeedConfigurationProvider>()
                .AddSingleton<IInStoreFrontendServiceDependent>(
                    i => i.GetRequiredService<DataFeedConfigurationProvider>())
                .AddSingleton<IDalneToMapper, DalneToMapper>()
                .AddSingleton<RegisterStateProvider>(CreateRegisterStateProvider)
                .AddSingleton<IRegisterStateProvider>(
                    i => i.GetRequiredService<RegisterStateProvider>())
                .AddSingleton<IRegisterDataFeedController>(CreateRegisterDataFeedController)
                .AddSingleton<IStateEventProcessor, StateEventProcessor>();
        }

        /// <summary>
        /// Creates a <see cref="DataFeedFeatureFlagProvider" />.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>
        /// A <see cref="DataFeedFeatureFlagProvider" />.
        /// </returns>
        private static DataFeedFeatureFlagProvider CreateFeatureFlagProvider(
            IServiceProvider serviceProvider)
        {
            // The feature flag service comes from the global Syrator service provider, not the
            // container passed in. ActivatorUtilities passes it as a constructor argument and
            // resolves the remaining parameters from serviceProvider.
            IInStoreFeatureFlagsService service = Syrator.Services.ServiceProvider.Instance.GetService<IInStoreFeatureFlagsService>();
            return ActivatorUtilities.CreateInstance<DataFeedFeatureFlagProvider>(
                serviceProvider,
                service);
        }

        /// <summary>
        /// Creates a <see cref="RegisterDataFeedController" />.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>
        /// A <see cref="RegisterDataFeedController" />.
        /// </returns>
        private static RegisterDataFeedController CreateRegisterDataFeedController(
            IServiceProvider serviceProvider)
        {
            // The static Windows client instance is supplied explicitly, and the controller's
            // other constructor parameters are resolved from the container.
            IPosWindowsClient instance = PosWindowsClient.Instance;
            return ActivatorUtilities.CreateInstance<RegisterDataFeedController>(
                serviceProvider,
                instance);
        }

        /// <summary>
        /// Creates a <see cref="RegisterStateProvider" />.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>
        /// A <see cref="RegisterStateProvider" />.
        /// </returns>
        private static RegisterStateProvider CreateRegisterStateProvider(
            IServiceProvider serviceProvider)
        {
            // Built with new, so none of its three dependencies come from this container: the
            // client is the static instance and both trackers come from the global Syrator service
            // provider.
            IPosWindowsClient instance = PosWindowsClient.Instance;
            IPermissionOverrideTrackerProvider permissionOverrideTracker =
                Syrator.Services.ServiceProvider.Instance.GetService<IPermissionOverrideTrackerProvider>();
            ISkimExcessCashAuditProvider skimExcessCashAuditProvider =
                Syrator.Services.ServiceProvider.Instance.GetService<ISkimExcessCashAuditProvider>();
            return new RegisterStateProvider(
                instance,
                permissionOverrideTracker,
                skimExcessCashAuditProvider);
        }
    }
}
