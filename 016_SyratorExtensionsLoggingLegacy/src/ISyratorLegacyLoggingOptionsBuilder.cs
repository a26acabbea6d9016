using System;

namespace Syrator.Extensions.Logging.Legacy;

/// <summary>
/// Builds instances of <see cref="SyratorLegacyLoggingOptions" />.
/// </summary>
public interface ISyratorLegacyLoggingOptionsBuilder {
    /// <summary>
    /// Builds an instance of <see cref="SyratorLegacyLoggingOptions" />.
    /// </summary>
    /// <param name="configure">Can be used to configure options based on the registered configuration file.</param>
    /// <param name="configurationSectionName">The name of the configuration section to read to get configuration values.</param>
    SyratorLegacyLoggingOptions Build(Action<SyratorLegacyLoggingOptions>? configure = default, string configurationSectionName = Constants.DefaultConfigurationSectionName);
}
