/*
 * Registers the DalneTo components in a dependency-injection container. AddDalneTo registers every
 * internal service as a singleton except the AWS client facade, which is transient. OutboxService,
 * ExternalConfigurationProvider and NonOrderDataPublisher are each registered once and then
 * exposed under several interfaces through factories, so those interfaces resolve to one shared
 * instance. The generic Add… methods let the host supply the external providers, either built by
 * the container or through a given factory. The typed AddOptions calls in the chain resolve to the
 * private helper at the end, which returns the collection so the chain can continue.
 */
using System.Diagnostics.CodeAnalysis;
using Par.DalneTo.TerminalComponents;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;

namespace Par.Extensions.DependencyInjection;
[ExcludeFromCodeCoverage]
public static partial class ServiceCollectionExtensions
{
    public static IServiceCollection AddDalneTo(this IServiceCollection services) =>
        services
            .AddOptions()
            .AddSingleton<IDataFeedController, DataFeedController>()
            .AddSingleton<ISystemClock, SystemClock>()
            .AddOptions<BackgroundServiceOptions>()
            .AddSingleton<ISqliteConnectionFactory, SqliteConnectionFactory>()
            .AddOptions<SqliteConnectionFactoryOptions>()
            .AddSingleton<IOutboxRepository, OutboxRepository>()
            .AddSingleton<IOutboxSerializer, OutboxSerializer>()
            .AddSingleton<OutboxService>()
            .AddSingleton<IOutboxService>(static i => i.GetRequiredService<OutboxService>())
            .AddSingleton<IOrderService>(static i => i.GetRequiredService<OutboxService>())
            .AddSingleton<ISchemaMigrator, SchemaMigrator>()
            .AddSingleton<IOutboxPurger, OutboxPurger>()
            .AddOptions<OutboxPurgerOptions>()
            .AddOptions<ConfigurationRefresherOptions>()
            .AddSingleton<ExternalConfigurationProvider>()
            .AddSingleton<IDataFeedStatus>(static i => i.GetRequiredService<ExternalConfigurationProvider>())
            .AddSingleton<IExternalConfigurationProvider>(static
                                                              i =>
                                                                  i.GetRequiredService<
                                                                      ExternalConfigurationProvider>())
            .AddSingleton<IMutableExternalConfigurationProvider>(static i => i.GetRequiredService<ExternalConfigurationProvider>())
            .AddSingleton<IConfigurationRefreshManager, ConfigurationRefreshManager>()
            .AddSingleton<IConfigurationRefresher, AwsCredentialsRefresher>()
            .AddSingleton<IConfigurationRefresher, DataFeedConfigurationRefresher>()
            .AddSingleton<IConfigurationRefresher, FeatureFlagRefresher>()
            .AddSingleton<IOutboxPopulationManager, OutboxPopulationManager>()
            .AddSingleton<IOutboxPopulator, NonOrderDataPopulator>()
            .AddOptions<NonOrderDataPopulatorOptions>()
            .AddSingleton<IOutboxPublicationManager, OutboxPublicationManager>()
            .AddSingleton<INonOrderDataKinesisRequestFactory, NonOrderDataKinesisRequestFactory>()
            .AddOptions<NonOrderDataKinesisRequestFactoryOptions>()
            .AddSingleton<NonOrderDataPublisher>()
            .AddOptions<NonOrderDataPublisherOptions>()
            .AddSingleton<IOutboxPublisher, NonOrderDataPublisher>(static i => i.GetRequiredService<NonOrderDataPublisher>())
            .AddSingleton<INonOrderDataPublisher, NonOrderDataPublisher>(static i => i.GetRequiredService<NonOrderDataPublisher>())
            .AddSingleton<IOutboxPublisher, OrderDataPublisher>()
            .AddTransient<IAwsClientFacade, AwsClientFacade>()
            .AddOptions<AwsClientFacadeOptions>()
            .AddSingleton<IAwsClientFacadeFactory, AwsClientFacadeFactory>()
            .AddSingleton<IAwsClientProvider, AwsClientProvider>()
            .AddSingleton<IOrderDataFeedPublisher, OrderDataFeedPublisher>()
            .AddSingleton<IRequestContextFactory, RequestContextFactory>()
            .AddOptions<RequestContextFactoryOptions>();

    /// <summary>
    /// Runs the full registration and then adds the caller's delegate as a configuration step for
    /// DataFeedOptions.
    /// </summary>
    public static IServiceCollection AddDalneTo(this IServiceCollection services,
        Action<DataFeedOptions> configureOptions) =>
        services.AddDalneTo()
                .Configure(configureOptions);

    public static IServiceCollection AddDataFeedAwsCredentialsProvider<T>(this IServiceCollection services,
        Func<IServiceProvider, T>? factory = null)
        where T : class, IDataFeedAwsCredentialsProvider =>
        AddExternalService<IDataFeedAwsCredentialsProvider, T>(services, factory);

    public static IServiceCollection AddDataFeedConfigurationProvider<T>(this IServiceCollection services,
        Func<IServiceProvider, T>? factory = null)
        where T : class, IDataFeedConfigurationProvider =>
        AddExternalService<IDataFeedConfigurationProvider, T>(services, factory);

    public static IServiceCollection AddDataFeedFeatureFlagProvider<T>(this IServiceCollection services,
        Func<IServiceProvider, T>? factory = null)
        where T : class, IDataFeedFeatureFlagProvider =>
        AddExternalService<IDataFeedFeatureFlagProvider, T>(services, factory);

    public static IServiceCollection AddDataFeedInStoreDataProvider<T>(this IServiceCollection services,
        Func<IServiceProvider, T>? factory = null)
        where T : class, IInStoreDataProvider =>
        AddExternalService<IInStoreDataProvider, T>(services, factory);

    public static IServiceCollection AddDataFeedTerminalStateProvider<T>(this IServiceCollection services,
        Func<IServiceProvider, T>? factory = null)
        where T : class, IDataFeedTerminalStateProvider =>
        AddExternalService<IDataFeedTerminalStateProvider, T>(services, factory);

    /// <summary>
    /// Uses plain AddSingleton rather than TryAdd, so calling it twice adds two registrations and a
    /// single resolve returns the later one. With no factory the container constructs
    /// TImplementation itself.
    /// </summary>
    private static IServiceCollection AddExternalService<TService, TImplementation>(this IServiceCollection services,
        Func<IServiceProvider, TImplementation>? factory = null)
        where TService : class
        where TImplementation : class, TService
    {
        if (factory is null)
        {
            services.AddSingleton<TService, TImplementation>();
        }
        else
        {
            services.AddSingleton<TService, TImplementation>(factory);
        }

        return services;
    }

    private static IServiceCollection AddOptions<TOptions>(this IServiceCollection services)
        where TOptions : class
    {
        // TryAdd keeps one OptionsConfigurer registration however many options types call this
        // helper.
        services.TryAddSingleton<OptionsConfigurer>();

        // GetInterfaces also returns inherited interfaces, so implementing
        // IConfigureNamedOptions<TOptions> makes the IConfigureOptions<TOptions> check pass as
        // well.
        Type[] configurerInterfaces = typeof(OptionsConfigurer).GetInterfaces();

        // For example, if OptionsConfigurer implements only
        // IConfigureOptions<OutboxPurgerOptions>, only the first of these three calls registers
        // anything for that type.
        AddIfImplemented(typeof(IConfigureOptions<TOptions>));
        AddIfImplemented(typeof(IConfigureNamedOptions<TOptions>));
        AddIfImplemented(typeof(IPostConfigureOptions<TOptions>));

        return services;

        void AddIfImplemented(Type configurerType)
        {
            // Compares closed generic types exactly, so an implementation for another options type
            // does not match.
            if (Array.Exists(configurerInterfaces, j => j == configurerType))
            {
                // The static factory maps the configurer interface to the shared OptionsConfigurer
                // singleton, so one instance serves every options type.
                services.AddSingleton(configurerType,
                    static @as => @as.GetRequiredService<OptionsConfigurer>());
            }
        }
    }
}
