/*
 * Builds SyratorLoggingOptions from configuration: binds the logging section onto the options,
 * turns that section's LogLevel children into per-source filters, and copies a root-level
 * ContainerBuildVersion value into the properties added to every event.
 */
using Microsoft.Extensions.Configuration;

namespace Syrator.Extensions.Logging
{
    public static class ConfigurationExtensions
    {
        public const string DefaultLoggingSectionName = "Logging";

        public const string ContainerBuildVersion = "ContainerBuildVersion";

        public static SyratorLoggingOptions GetSyratorLoggingOptions(this IConfiguration configuration, string loggingSectionName = DefaultLoggingSectionName)
        {
            IConfigurationSection loggingConfigurationSection = configuration.GetSection(loggingSectionName);

            // A missing or empty section binds to null, so the defaults are used instead.
            SyratorLoggingOptions options = loggingConfigurationSection.Get<SyratorLoggingOptions>() ?? new SyratorLoggingOptions();

            options.LogFilters = SyratorLoggingOptionsLogEventFilter.ParseLogFilters(loggingConfigurationSection, options.MinimumLogLevel);

            // Read from the root configuration, not from the logging section.
            string containerBuildVersion = configuration[ContainerBuildVersion];

            if (!string.IsNullOrWhiteSpace(containerBuildVersion))
            {
                options.AdditionalProperties[ContainerBuildVersion] = containerBuildVersion;
            }

            return options;
        }
    }
}
