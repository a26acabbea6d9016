/*
 * Reads a BootstrapConfiguration straight from an IConfiguration without dependency injection. It
 * narrows to a named section when one is given, binds it, and wraps binding failures in
 * BootstrapConfigurationException. Validation is optional.
 */
using Syrator.Extensions.Configuration.Bootstrap;
using Microsoft.Extensions.Configuration;

namespace Syrator.Extensions.Configuration
{
    public static partial class ConfigurationExtensions
    {
        public static BootstrapConfiguration GetBootstrapConfiguration(this Microsoft.Extensions.Configuration.IConfiguration configuration, bool validate = true, string sectionName = "Bootstrap")
        {
            BootstrapConfiguration result;

            // If section name specified, drill into sections for config.
            if (!string.IsNullOrWhiteSpace(sectionName))
            {
                // A null or whitespace sectionName skips this block and binds from the
                // configuration root.
                var section = configuration.GetSection(sectionName);
                if (!section.Exists())
                {
                    throw new BootstrapConfigurationException($"The configuration section '{sectionName}' was not found.");
                }
                configuration = section;
            }

            try
            {
                // Binding errors, such as a non-boolean AuthenticateRequests value, are rethrown
                // as BootstrapConfigurationException with the original as the inner exception.
                result = configuration.Get<BootstrapConfiguration>();
            }
            catch (System.Exception ex)
            {
                throw new BootstrapConfigurationException("Error binding to configuration.", ex);
            }

            // Passing false returns whatever was bound, even without EnvironmentPrefix or
            // credentials.
            if (validate)
            {
                result.Validate();
            }

            return result;
        }
    }
}
