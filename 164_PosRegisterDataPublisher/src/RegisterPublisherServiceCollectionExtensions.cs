/*
 * Registers seven order data-feed services in a dependency injection container, each as a
 * singleton, so every consumer resolved from that container shares one instance of each. It
 * returns the same collection so callers can chain further registrations.
 */
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.DataPublisher.Configuration;
using Pos.Register.DataPublisher.Interfaces;
using Pos.Register.DataPublisher.Interfaces.Order;
using Pos.Register.DataPublisher.Factory;
using Pos.Register.DataPublisher.Services;

namespace Pos.Register.DataPublisher
{
	public static class RegisterPublisherServiceCollectionExtensions
    {
        public static IServiceCollection AddRegisterPublisherServices(this IServiceCollection serviceCollection)
        {
            // Singleton lifetime means OrderDataFeedService keeps its in-memory package list and
            // legacy id counter for as long as the container lives.
            return serviceCollection
                .AddSingleton<IDataFeedPublisherFactory, DataFeedPublisherFactory>()
                .AddSingleton<IAssumedAwsCredentialsService, AssumedAwsCredentialsService>()
                .AddSingleton<IAssumedAwsCredentialsRepository, AssumedAwsCredentialsRepository>()
                .AddSingleton<IOrderDataFeedClient, OrderDataFeedClient>()
                .AddSingleton<IOrderDataFeedService, OrderDataFeedService>()
                .AddSingleton<IOrderDataFeedConfigurationService, OrderDataFeedConfigurationService>()
                .AddSingleton<IOrderDataFeedConfigurationRepository, OrderDataFeedConfigurationRepository>();
        }
    }
}
