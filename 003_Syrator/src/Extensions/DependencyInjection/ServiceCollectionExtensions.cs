using Syrator.AuthorizationService.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using System;
using System.Net.Http;

namespace Syrator.Extensions.DependencyInjection
{
    /// <summary>
    /// Provides static extension methods for the <see cref="IServiceCollection"/> interface.
    /// </summary>
    public static partial class ServiceCollectionExtensions
    {
        /// <summary>
        /// Adds <see cref="AuthorizationServiceClient"/> to the service collection.
        /// </summary>
        /// <param name="serviceCollection">The service collection.</param>
        /// <returns>The service collection.</returns>
        /// <exception cref="System.ArgumentException">An argument is not valid eg. settings not properly specified.</exception>
        public static IServiceCollection AddAuthorizationServiceClient(
            this IServiceCollection serviceCollection)
        {
            // Add and configure HttpClient
            serviceCollection.TryAddSingleton<HttpClient>();

            // Configure AuthorizationServiceClient
            serviceCollection.TryAddSingleton<IAuthorizationServiceClient, AuthorizationServiceClient>();
            // The configurer is registered with AddTransient, not TryAdd, so each call appends
            // another registration; AddSecurityTokenProvider calls this method too, and a repeated
            // configurer only rewrites the same URL. Validate runs in post-configuration, after
            // every configurer has set ServiceBaseUrl.
            serviceCollection.AddOptions().
                AddTransient<IConfigureOptions<AuthorizationServiceClientOptions>,
                    AuthorizationServiceClientBootstrapDependentOptionsConfigurer>().
                PostConfigure<AuthorizationServiceClientOptions>(i => i.Validate());

            // Returned so calls can be chained.
            return serviceCollection;
        }


        /// <summary>
        /// Adds <see cref="BearerAuthorizationHandler"/>, depends on <see cref="SecurityTokenProvider"/> which depends on <see cref="AuthorizationServiceClient"/>.
        /// </summary>
        /// <param name="serviceCollection">The service collection.</param>
        /// <returns>The service collection.</returns>
        /// <exception cref="System.ArgumentException">An argument is not valid eg. settings not properly specified.</exception>
        public static IServiceCollection AddBearerAuthorizationHandler(
            this IServiceCollection serviceCollection) =>
            serviceCollection.AddSecurityTokenProvider().AddTransient<BearerAuthorizationHandler>();

        /// <summary>
        /// Adds <see cref="SecurityTokenProvider"/>, depends on <see cref="AuthorizationServiceClient"/>.
        /// </summary>
        /// <param name="serviceCollection">The service collection.</param>
        /// <returns>The service collection.</returns>
        /// <exception cref="System.ArgumentException">An argument is not valid eg. settings not properly specified.</exception>
        public static IServiceCollection AddSecurityTokenProvider(
            this IServiceCollection serviceCollection)
        {
            // Registers the client first because the token provider depends on it; the TryAdd
            // registrations inside make repeated calls keep the first client.
            serviceCollection.AddAuthorizationServiceClient();

            // Configure SecurityTokenProvider
            serviceCollection.TryAddSingleton<ISecurityTokenProvider, SecurityTokenProvider>();
            // The same configurer type also serves SecurityTokenProviderOptions, supplying the
            // client ID and password from bootstrap configuration before Validate checks them.
            serviceCollection.AddTransient<IConfigureOptions<SecurityTokenProviderOptions>,
                    AuthorizationServiceClientBootstrapDependentOptionsConfigurer>().
                PostConfigure<SecurityTokenProviderOptions>(i => i.Validate());

            return serviceCollection;
        }        

    }
}
