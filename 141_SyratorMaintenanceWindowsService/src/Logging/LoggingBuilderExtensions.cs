/*
 * Configures Serilog for the maintenance service and hands the configuration to AddSyratorLogging.
 * AddBMSLogging first makes the legacy log path absolute and then adds six properties to each log
 * event: four read from the JSON configuration and two fixed values. When remote error reporting
 * is enabled, it also sends Fatal events through an asynchronous sink.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using System.IO;
using System.Reflection;
using Serilog;
using Serilog.Formatting.Compact;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Syrator.Extensions.Logging.Legacy;
using Syrator.Maintenance.WindowsService.Configurations;

namespace Syrator.Maintenance.WindowsService.Logging
{
    public static class LoggingBuilderExtensions
    {
        public static ILoggingBuilder AddBMSLogging(this ILoggingBuilder builder, bool isRemoteErrorReportingEnabled, Func<IErrorReportingService> errorReportingServiceProvider, SyratorLegacyLoggingOptions legacyOptions, string bmsVersion, IConfiguration jsonConfig)
        {
            var serilogLoggerConfiguration = new LoggerConfiguration();
            // Overwrites the path in the caller's legacyOptions, so AddSyratorLogging receives the
            // absolute path.
            legacyOptions.PathAndFileNameBase = TryBuildAbsolutePathAndFileNameBase(legacyOptions.PathAndFileNameBase);

            // Each value comes from a lambda rather than being read now, so the key is looked up
            // in jsonConfig only when the enricher calls it.
            serilogLoggerConfiguration.Enrich.WithDynamicProperty("LocationId", () => jsonConfig["LocationId"]);
            serilogLoggerConfiguration.Enrich.WithDynamicProperty("TerminalNumber", () => jsonConfig["TerminalNumber"]);
            serilogLoggerConfiguration.Enrich.WithDynamicProperty("TerminalType", () => jsonConfig["TerminalType"]);
            // TerminalVersion comes from the configuration key Version, while the Version property
            // below holds bmsVersion.
            serilogLoggerConfiguration.Enrich.WithDynamicProperty("TerminalVersion", () => jsonConfig["Version"]);
            serilogLoggerConfiguration.Enrich.WithProperty("ApplicationName", $"Syrator Maintenance Service");
            serilogLoggerConfiguration.Enrich.WithProperty("Version", bmsVersion);
            if ( isRemoteErrorReportingEnabled )
            {
                // Only Fatal events reach the remote sink, and Async runs it off the thread that
                // wrote the log event.
                serilogLoggerConfiguration.WriteTo.Async(i => i.RemoteErrorReporting(errorReportingServiceProvider, new RenderedCompactJsonFormatter(), Serilog.Events.LogEventLevel.Fatal));
            }
            builder.AddSyratorLogging(serilogLoggerConfiguration, legacyOptions);
            return builder;
        }

        /// <summary>
        /// Ensure logging directory will be in the BMS executable directory rather than in the directory
        /// where dotnet.exe is running from.
        /// </summary>
        private static string TryBuildAbsolutePathAndFileNameBase(string pathAndFileNameBase)
        {
            if (Path.IsPathRooted(pathAndFileNameBase))
            {
                return pathAndFileNameBase;
            }

            // A relative base such as logs/bms resolves to the entry assembly's directory joined
            // with logs/bms.
            var executablePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            return Path.Combine(executablePath, pathAndFileNameBase);

        }

    }
}
