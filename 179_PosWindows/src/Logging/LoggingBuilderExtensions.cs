/*
 * Sets up Serilog-based logging for the terminal. Legacy options are read and registered, then
 * turned into in-store options, which are validated and used to build a logger configuration. That
 * configuration masks secrets in a connection-string property and, when remote reporting is
 * enabled, sends events asynchronously to remote error reporting. The library's own setup then
 * adds its sinks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syrator.Extensions.Logging.Legacy;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Compact;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;

namespace Pos.Windows.Logging
{
    public static class LoggingBuilderExtensions
    {
        public static ILoggingBuilder AddSyratorInStoreLogging(this ILoggingBuilder builder, SyratorInStoreLoggingOptions options)
        {
            // Validate throws when remote reporting is on but no provider is set, so a bad
            // configuration fails here before any sink is built.
            options.Validate();
            var loggerConfiguration = new LoggerConfiguration();
            // The enricher runs on every event before any sink does, so the masked values never
            // reach the files or the remote sink.
            loggerConfiguration.Enrich.With(new SensitivePropertyRemover());
            if (options.IsRemoteErrorReportingEnabled)
            {
                var remoteMinimumLogLevel = options.RemoteErrorReportingMinimumLogLevel.ToSiriLogEventLevel();
                // Async wraps the remote sink so that the sink's work runs away from the thread
                // that logs.
                loggerConfiguration.WriteTo.Async(i => i.RemoteErrorReporting(options.ErrorReportingServiceProvider, new RenderedCompactJsonFormatter(), remoteMinimumLogLevel));
            }
            builder.AddSyratorLogging(loggerConfiguration, options);

            return builder;
        }

        /// <summary>
        /// The terminal's logging as the register's and the kitchen's starts add it: the options of
        /// the "pos.logging" section of the program's App.config (016), its log files beside the
        /// program (its base folder, where its settings files are read: the entry assembly's folder,
        /// which an app domain a host makes has none of), and, with remote error reporting on, its
        /// critical errors recorded through the error reporting service (049) PosApp registers.
        /// </summary>
        public static ILoggingBuilder AddSyratorInStoreLogging(this ILoggingBuilder builder, bool isRemoteErrorReportingEnabled)
        {
            // The relative base path from the section is made absolute against the app domain's
            // base directory before the options are shared.
            var legacyOptions = new SyratorLegacyLoggingOptionsBuilder().Build(options =>
                options.PathAndFileNameBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, options.PathAndFileNameBase), "pos.logging");
            // The terminal's status message names their folder (179's registrar), where 141 ships them from.
            Syrator.Services.ServiceProvider.Instance.RegisterInstance<SyratorLegacyLoggingOptions>(legacyOptions, Syrator.Services.AlreadyRegisteredBehaviors.OverwriteIfExists);
            return builder.AddSyratorInStoreLogging(new SyratorInStoreLoggingOptionsBuilder().Build(isRemoteErrorReportingEnabled,
                () => Syrator.Services.ServiceProvider.Instance.ResolveInstance<IErrorReportingService>(), legacyOptions, new AssemblyWrapper.AssemblyWrapper()));
        }

        internal class SensitivePropertyRemover : ILogEventEnricher
        {
            private const string RemovedText = "(removed)";
            
            private readonly List<string> SensitivePropertyNames = new List<string>
            {
                "messageQueueConnectionString"
            };
            
            public void Enrich(LogEvent eventData, ILogEventPropertyFactory logFactory)
            {
                foreach (var propertyName in SensitivePropertyNames)
                {
                    // The match ignores case, so a property named MessageQueueConnectionString is
                    // caught as well.
                    var foundProperty = eventData.Properties.FirstOrDefault(i =>
                        i.Key.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase));
                    
                    if (foundProperty.Key == null)
                    {
                        continue;
                    }
                    
                    var value = string.Empty;

                    if (foundProperty.Key.ToLower() == "messagequeueconnectionstring")
                    {
                        // A scalar value gives its raw string; any other kind of value falls back
                        // to its rendered text.
                        value = (foundProperty.Value as ScalarValue)?.Value?.ToString() ?? foundProperty.Value.ToString();
                        var items = value.Split(';');
                    
                        // Example: 'Host=q;SecretKey=abc;SessionToken=xyz' becomes
                        // 'Host=q;Secretkey=(removed);SessionToken=(removed)', with the host part
                        // left as it was.
                        var item = items.FirstOrDefault(v => v.ToLower().StartsWith("secretkey="));
                        if (item != null)
                        {
                            value = value.Replace(item, $"Secretkey={RemovedText}");
                        }
                        
                        item = items.FirstOrDefault(v => v.ToLower().StartsWith("sessiontoken="));
                        if (item != null)
                        {
                            value = value.Replace(item, $"SessionToken={RemovedText}");
                        }
                    }

                    // The property is replaced by the masked string. Because value starts out
                    // empty, any other name added to the list would be blanked entirely.
                    eventData.AddOrUpdateProperty(logFactory.CreateProperty(foundProperty.Key, value, false));
                }
            }
        }
    }
}
