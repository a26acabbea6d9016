/*
 * Registers the queue processor and the enqueue service as singletons, so one processor and its
 * timer exist per service provider.
 */
using Syrator.Integration.Queue.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Syrator.Integration.Queue
{
    public static class IntegrationQueueExtensions
    {
        public static IServiceCollection AddIntegrationQueueServices(this IServiceCollection serviceCollection)
        {
            return serviceCollection
                .AddSingleton<IIntegrationQueueService, IntegrationQueueService>()
                .AddSingleton<IIntegrationQueueItemService, IntegrationQueueItemService>();
        }
    }
}
