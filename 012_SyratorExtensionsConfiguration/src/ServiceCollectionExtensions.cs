/*
 * Registers a singleton IValidatingConfigurationProvider<T> in a service collection, backed either
 * by a supplied instance or by an IConfiguration section. Both methods return the collection for
 * chaining.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Extensions.Configuration
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection AddConfigurationProvider<T>(this IServiceCollection serviceCollection, 
                                                                     T configuration,
                                                                     Action<T, ILogger> postLoadAction = null)
        {
            // TryAddSingleton leaves an earlier registration for the same T in place, so a second
            // call for T is silently ignored. The factory runs on first resolve and throws if no
            // ILoggerFactory is registered.
            serviceCollection.TryAddSingleton<IValidatingConfigurationProvider<T>>(srvPrvdr =>
                new ImplicitValidatingConfigurationProvider<T>(
                    configuration,
                    srvPrvdr.GetRequiredService<ILoggerFactory>(),
                    postLoadAction));
            return serviceCollection;
        }

        public static IServiceCollection AddConfigurationSourcedConfigurationProvider<T>(this IServiceCollection serviceCollection,
                                                                                         IConfiguration configuration,
                                                                                         string overriddenSectionName = null,
                                                                                         Action<T, ILogger> postLoadAction = null)
        {
            // Construction is deferred to first resolve, and loading further to the first
            // GetConfiguration, so binding or validation errors surface there rather than at
            // registration.
            serviceCollection.TryAddSingleton<IValidatingConfigurationProvider<T>>(srvPrvdr =>
                new ConfigurationDrivenValidatingConfigurationProvider<T>(
                    configuration,
                    srvPrvdr.GetRequiredService<ILoggerFactory>(),
                    overriddenSectionName,
                    postLoadAction));
            return serviceCollection;
        }
    }
}
