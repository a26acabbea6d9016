/*
 * Registers the AWS client provider and the publisher as singletons, so one cached client pair and
 * one publisher serve the whole container.
 */
using Microsoft.Extensions.DependencyInjection;
using Par.Banzai.DalneTo.Publisher;

namespace Par.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        public static IServiceCollection AddOrderDataFeedPublisher(this IServiceCollection serviceCollection)
        {
            serviceCollection.AddSingleton<IAwsClientProvider, AwsClientProvider>();
            serviceCollection.AddSingleton<IOrderDataFeedPublisher, OrderDataFeedPublisher>();

            return serviceCollection;
        }
    }
}
