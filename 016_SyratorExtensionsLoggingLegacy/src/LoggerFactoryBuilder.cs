using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Syrator.Extensions.Logging.Legacy;

/// <summary>
/// Builds instances of <see cref="ILoggerFactory"/> based on an instance of <see cref="SyratorLegacyLoggingOptions"/>.
/// </summary>
public class LoggerFactoryBuilder {
    /// <summary>
    /// Builds an instance of <see cref="ILoggerFactory"/>.
    /// </summary>
    /// <param name="options">The logger factory options.</param>
    /// <returns>The built instance.</returns>
    public ILoggerFactory Build(SyratorLegacyLoggingOptions options) {
        // Checked before building the container, so null fails here and not inside the logging
        // callback.
        if (options == default) {
            throw new ArgumentNullException(nameof(options));
        }
        // The provider is never disposed and must stay alive for as long as the returned factory
        // is used.
        var services = new ServiceCollection()
            .AddLogging(cfg => cfg.AddSyratorLogging(options))
            .BuildServiceProvider();
        return services.GetRequiredService<ILoggerFactory>();
    }
}
