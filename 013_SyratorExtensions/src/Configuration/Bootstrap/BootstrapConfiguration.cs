using System;

namespace Syrator.Extensions.Configuration.Bootstrap
{

    public class BootstrapConfiguration
    {
        /// <summary>
        /// Indicates whether to authenticate requests.
        /// </summary>
        public bool AuthenticateRequests { get; set; } = true;

        /// <summary>
        /// Service identity.
        /// </summary>
        public Identity Identity { get; set; } = new Identity();

        public string AuthorizationServiceUrl { get; set; }

        public string ConfigurationServiceUrl { get; set; }

        /// <summary>
        /// Environment prefix (e.g., 'prod', 'dev', etc).
        /// </summary>
        public string EnvironmentPrefix { get; set; }

        /// <summary>
        /// Rules: the environment prefix is required; with authentication on, an authorization URL
        /// is required; with authentication on and either service URL set, both client ID and
        /// password are required.
        /// </summary>
        public void Validate()
        {

            // Whitespace passes this check, unlike the URL checks below.
            if (string.IsNullOrEmpty(EnvironmentPrefix))
            {
                throw new BootstrapConfigurationException("A value for environment prefix must be provided.");
            }

            if (AuthenticateRequests && string.IsNullOrWhiteSpace(AuthorizationServiceUrl))
            {
                throw new BootstrapConfigurationException("Authorization service URL must be specified when request authentication is enabled.");
            }

            // When authentication is used, an client ID and password must be provided when using a managed service.
            var usingManagedService = !string.IsNullOrWhiteSpace(AuthorizationServiceUrl) || !string.IsNullOrWhiteSpace(ConfigurationServiceUrl);
            // With authentication off, no identity is needed even when a service URL is set.
            if (usingManagedService && AuthenticateRequests  && (string.IsNullOrWhiteSpace(Identity?.ClientId) || string.IsNullOrWhiteSpace(Identity?.Password)))
            {
                throw new BootstrapConfigurationException("An identity must be specified when using the authorization or configuration service.");
            }
        }

        public void ValidateConfigurationService()
        {
            if (string.IsNullOrEmpty(ConfigurationServiceUrl))
            {
                throw new BootstrapConfigurationException("Configuration service URL must be specified.");
            }

            // Make sure URL ends with a slash for appending
            if (!ConfigurationServiceUrl.EndsWith("/"))
            {
                ConfigurationServiceUrl += "/";
            }
        }
    }
}
