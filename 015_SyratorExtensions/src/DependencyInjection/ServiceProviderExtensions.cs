using Syrator.Extensions.Logging;

using Microsoft.Extensions.DependencyInjection;

namespace Syrator.Extensions.DependencyInjection
{
    using ServiceProvider = Microsoft.Extensions.DependencyInjection.ServiceProvider;

    public static class ServiceProviderExtensions
    {
        /// <summary>
        /// Call this on the root provider after it is built; without it the logger singleton is
        /// never created through the provider and is not disposed with it.
        /// </summary>
        public static Microsoft.Extensions.DependencyInjection.ServiceProvider ManageLoggerLifetime(this Microsoft.Extensions.DependencyInjection.ServiceProvider serviceProvider)
        {
            // Need to create an instance of LoggerLifetimeManager so it can save a reference to the service provider in order for the logger to be alive for the lifetime of the service provider.
            serviceProvider.GetService(typeof(LoggerLifetimeManager));

            return serviceProvider;
        }
    }
}
