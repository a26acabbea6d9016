/*
 * Registers the order status event processor with dependency injection as a singleton, so one
 * shared instance serves every resolve from the container.
 */
using Syrator.Integration.OrderEvents.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Syrator.Integration.OrderEvents
{
    public static class IntegrationQueueExtensions
    {
        public static IServiceCollection AddOrderStatusEventServices(this IServiceCollection serviceCollection)
        {
            return serviceCollection.
                    AddSingleton<IOrderStatusEventProcessor, OrderStatusEventProcessor>();
        }
    }
}
