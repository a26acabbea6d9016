/*
 * Registers a BootstrapConfiguration as a singleton, either bound from configuration or supplied
 * directly. The configuration overload binds without validating and then hands the result to the
 * instance overload, which validates it before registering.
 */
namespace Syrator.Extensions.Configuration.Bootstrap
{
    using System;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.DependencyInjection.Extensions;

    [Obsolete("Use Syrator.Extensions.DependencyInjection.ServiceCollectionExtensions instead.")]
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddBootstrapConfiguration(this IServiceCollection serviceCollection, IConfiguration configuration, string sectionName = "Bootstrap")
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // Validation is off here because the overload below always validates, so it runs only
            // once.
            BootstrapConfiguration bootstrapConfiguration = configuration.GetBootstrapConfiguration(false, sectionName);

            return AddBootstrapConfiguration(serviceCollection, bootstrapConfiguration);
        }

        public static IServiceCollection AddBootstrapConfiguration(this IServiceCollection serviceCollection, BootstrapConfiguration bootstrapConfiguration)
        {
            if (bootstrapConfiguration == null)
            {
                throw new ArgumentNullException("bootstrapConfiguration");
            }

            bootstrapConfiguration.Validate();

            // TryAddSingleton leaves any existing BootstrapConfiguration registration in place.
            // The first registration wins, and later calls still validate but do not replace it.
            serviceCollection.TryAddSingleton(bootstrapConfiguration);

            return serviceCollection;
        }
    }
}
