/*
 * Registers BootstrapConfiguration as a singleton in one of two ways. The first uses a ready
 * instance that is validated at registration time. The second uses the options pipeline, where
 * BootstrapConfigurationConfigurer binds and validates when IOptions<BootstrapConfiguration> is
 * first resolved.
 */
using Syrator.Extensions.Configuration.Bootstrap;
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Syrator.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        public static Microsoft.Extensions.DependencyInjection.IServiceCollection AddBootstrapConfiguration(this Microsoft.Extensions.DependencyInjection.IServiceCollection serviceCollection, BootstrapConfiguration bootstrapConfiguration)
        {
            if (bootstrapConfiguration == null)
            {
                throw new ArgumentNullException(nameof(bootstrapConfiguration));
            }

            bootstrapConfiguration.Validate();

            // TryAdd keeps any earlier BootstrapConfiguration registration, so this instance is
            // then silently ignored.
            serviceCollection.TryAddSingleton<BootstrapConfiguration>(bootstrapConfiguration);

            return serviceCollection;
        }

        public static Microsoft.Extensions.DependencyInjection.IServiceCollection AddBootstrapConfiguration(this Microsoft.Extensions.DependencyInjection.IServiceCollection serviceCollection)
        {
            // The configurer is registered under both options interfaces, so binding happens
            // before validation. The singleton factory unwraps IOptions.Value, so errors surface
            // when BootstrapConfiguration is first resolved.
            serviceCollection.AddOptions().AddSingleton<IConfigureOptions<BootstrapConfiguration>, BootstrapConfigurationConfigurer>().AddSingleton<IPostConfigureOptions<BootstrapConfiguration>, BootstrapConfigurationConfigurer>().TryAddSingleton<BootstrapConfiguration>(i => i.GetRequiredService<IOptions<BootstrapConfiguration>>().Value);

            return serviceCollection;
        }
    }
}
