using System;
using System.Reflection;

namespace Syrator.Extensions.Logging.Legacy;

using Syrator.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using global::Serilog;
using global::Serilog.Events;

/// <summary>
/// Extends <see cref="ILoggingBuilder"/> with Syrator-specific extensions.
/// </summary>
public static class LoggingBuilderExtensions {
    /// <summary>
    /// Adds Syrator logger sinks.
    /// </summary>
    /// <param name="builder">The extended <see cref="ILoggingBuilder"/>.</param>
    /// <param name="configure">Can be used to configure options based on the registered configuration file.</param>
    /// <param name="configurationSectionName">The name of the configuration section to read to get configuration values.</param>
    /// <returns>The given <see cref="ILoggingBuilder"/>.</returns>
    public static ILoggingBuilder AddSyratorLogging(
        this ILoggingBuilder builder,
        Action<SyratorLegacyLoggingOptions>? configure = default,
        string configurationSectionName = Constants.DefaultConfigurationSectionName
        ) {
        // Reads the configuration file on every call; a missing section throws
        // ConfigurationErrorsException before any sink is added.
        var options = new SyratorLegacyLoggingOptionsBuilder().Build(configure, configurationSectionName);
        return builder.AddSyratorLogging(options);
    }

    /// <summary>
    /// Adds Syrator logger sinks.
    /// </summary>
    /// <param name="builder">The extended <see cref="ILoggingBuilder"/>.</param>
    /// <param name="options">The options to be used when configure the logger.</param>
    /// <returns>The given <see cref="ILoggingBuilder"/>.</returns>
    public static ILoggingBuilder AddSyratorLogging(this ILoggingBuilder builder, SyratorLegacyLoggingOptions options)
        => builder.AddSyratorLogging(new global::Serilog.LoggerConfiguration(), options);

    /// <summary>
    /// Adds Syrator logger sinks.
    /// </summary>
    /// <param name="builder">The extended <see cref="ILoggingBuilder"/>.</param>
    /// <param name="loggerConfiguration">The Serilog logger configuration that will be used in setting up the sinks.</param>
    /// <param name="options">The options to be used when configure the logger.</param>
    /// <returns>The given <see cref="ILoggingBuilder"/>.</returns>
    public static ILoggingBuilder AddSyratorLogging(
        this ILoggingBuilder builder,
        global::Serilog.LoggerConfiguration loggerConfiguration,
        SyratorLegacyLoggingOptions options
        ) {
        // Validation runs here rather than in the options builder, so options passed in directly
        // are checked too. It must come before the event log sink, which dereferences both names.
        options.Validate();

        if (options.IsEventLogLoggingEnabled) {
            // The event log sink is wrapped in the async sink so that slow event log writes happen
            // off the calling thread.
            loggerConfiguration.WriteTo.Async(x => {
                x.EventLog(
                    options.EventLogSourceName!,
                    options.EventLogLogName!,
                    outputTemplate: "{Message}{NewLine}{Exception}{NewLine}{Properties:j}",
                    restrictedToMinimumLevel: options.MinimumLogLevel.ToSiriLogEventLevel()
                    );
            });
        }

        // Service version is used to find out which version of the application/service is writing logs.
        if (options.AddServiceVersion) {
            // GetEntryAssembly returns null when unmanaged code is the entry point, which is
            // common under IIS. In that case no version is added.
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != default) {
                options.SetServiceVersion(entryAssembly);
            }
        }

        if (!string.IsNullOrWhiteSpace(options.ServiceName)) {
            options.SetServiceName(options.ServiceName);
        }

        // Sinks and enrichers must all be set up before this call, which receives the final
        // loggerConfiguration and options.
        builder.ConfigureSyratorLogging(loggerConfiguration, options);
        return builder;
    }
}
