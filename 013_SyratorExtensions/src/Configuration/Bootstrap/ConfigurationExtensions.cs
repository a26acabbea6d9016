/*
 * Binds a configuration section, "Bootstrap" by default, to a BootstrapConfiguration and can
 * optionally validate it. A missing section or a binding failure is raised as a
 * BootstrapConfigurationException.
 */
namespace Syrator.Extensions.Configuration.Bootstrap
{
    using System;
    using Microsoft.Extensions.Configuration;

    [Obsolete("Use Syrator.Extensions.Configuration.ConfigurationExtensions instead.")]
    public static class ConfigurationExtensions
    {
        public static BootstrapConfiguration GetBootstrapConfiguration(this IConfiguration configuration, bool validate = true, string sectionName = "Bootstrap")
        {
            // A null, empty or whitespace section name skips the section lookup and binds the
            // given configuration root itself.
            if (!string.IsNullOrWhiteSpace(sectionName))
            {
                IConfigurationSection section = configuration.GetSection(sectionName);

                // A missing section is reported here, so the binder never sees a section that
                // doesn't exist.
                if (!section.Exists())
                {
                    throw new BootstrapConfigurationException(string.Format("The configuration section '{0}' was not found.", sectionName));
                }

                configuration = section;
            }

            BootstrapConfiguration bootstrapConfiguration;

            try
            {
                bootstrapConfiguration = configuration.Get<BootstrapConfiguration>();
            }
            catch (Exception e)
            {
                // The binder's exception is kept as the inner exception, so callers only need to
                // catch one exception type.
                throw new BootstrapConfigurationException("Error binding to configuration.", e);
            }

            // Passing validate as false returns the bound object unchecked.
            if (validate)
            {
                bootstrapConfiguration.Validate();
            }

            return bootstrapConfiguration;
        }
    }
}
