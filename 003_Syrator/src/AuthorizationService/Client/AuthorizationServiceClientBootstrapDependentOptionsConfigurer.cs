using Syrator.Extensions.Configuration.Bootstrap;
using Microsoft.Extensions.Options;
using System;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// Configures options that depend on the bootstrap configuration.
    /// </summary>
    public class AuthorizationServiceClientBootstrapDependentOptionsConfigurer : IConfigureOptions<AuthorizationServiceClientOptions>, IConfigureOptions<SecurityTokenProviderOptions>
    {
        private readonly BootstrapConfiguration _bootstrapConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationServiceClientBootstrapDependentOptionsConfigurer"/> class.
        /// </summary>
        public AuthorizationServiceClientBootstrapDependentOptionsConfigurer()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationServiceClientBootstrapDependentOptionsConfigurer"/> class.
        /// </summary>
        /// <param name="bootstrapConfiguraion">The bootstrap configuration.</param>
        /// <exception cref="ArgumentNullException">'bootstrapConfiguraion' is <c>null</c>.</exception>
        public AuthorizationServiceClientBootstrapDependentOptionsConfigurer(
            BootstrapConfiguration bootstrapConfiguraion)
        {
            // Null is rejected here, so a configurer built with this constructor always applies
            // bootstrap values.
            _bootstrapConfiguration = bootstrapConfiguraion ?? throw new ArgumentNullException(nameof(bootstrapConfiguraion));
        }

        /// <summary>
        /// Configures the specified instance.
        /// </summary>
        /// <param name="options">The options instance to configure.</param>
        public void Configure(AuthorizationServiceClientOptions options)
        {
            // With the parameterless constructor there is no bootstrap configuration, and options
            // keep whatever other configuration set.
            if (_bootstrapConfiguration != null)
            {
                options.ServiceBaseUrl = _bootstrapConfiguration.AuthorizationServiceUrl;
            }
        }

        /// <summary>
        /// Configures the specified instance.
        /// </summary>
        /// <param name="options">The options instance to configure.</param>
        public void Configure(SecurityTokenProviderOptions options)
        {
            if (_bootstrapConfiguration != null)
            {
                // Identity is dereferenced without a null check, so bootstrap configuration must
                // include an identity.
                options.ClientId = _bootstrapConfiguration.Identity.ClientId;
                options.Password = _bootstrapConfiguration.Identity.Password;
            }
        }
    }
}
