using System.Linq;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using Serilog;

namespace Syrator.Extensions.Logging
{
    public static class LoggingBuilderExtensions
    {
        /// <summary>
        /// Other options keep their defaults, so JSON file output with console output is on.
        /// </summary>
        public static ILoggingBuilder ConfigureSyratorLogging(this ILoggingBuilder builder, string pathAndFileNameBase)
        {
            return ConfigureSyratorLogging(builder, (i) => i.PathAndFileNameBase = pathAndFileNameBase);
        }

        public static ILoggingBuilder ConfigureSyratorLogging(this ILoggingBuilder builder, System.Action<Syrator.Extensions.Logging.SyratorLoggingOptions> configure)
        {
            Syrator.Extensions.Logging.SyratorLoggingOptions options = new Syrator.Extensions.Logging.SyratorLoggingOptions();
            configure(options);

            return ConfigureSyratorLogging(builder, options);
        }

        public static ILoggingBuilder ConfigureSyratorLogging(this ILoggingBuilder builder, Syrator.Extensions.Logging.SyratorLoggingOptions options)
        {
            return ConfigureSyratorLogging(builder, new LoggerConfiguration(), options);
        }

        public static ILoggingBuilder ConfigureSyratorLogging(this ILoggingBuilder builder, LoggerConfiguration loggerConfiguration, Syrator.Extensions.Logging.SyratorLoggingOptions options)
        {
            LoggerConfiguration configuration = new Syrator.Extensions.Logging.LoggerConfigurationBuilder(loggerConfiguration).FromSyratorLoggingOptions(options);
            var logger = configuration.CreateLogger();
            // We must register an instance of the Serilog logger in the service collection so that it can be disposed of by the service provider.
            builder.Services.AddSingleton(logger);
            // In order for the Serilog logger to be disposed of when the service provider is disposed of, add a dummy service (LoggerLifetimeManager) that requires the Serilog logger in the constructor.
            // Note: In order for the logger flush to succeed, the service provider needs to be disposed of when the application exits.
            builder.Services.AddSingleton<Syrator.Extensions.Logging.LoggerLifetimeManager>();
            // Add singleton instance of IGlobalLoggerService
            builder.Services.AddSingleton<Syrator.Extensions.Logging.IGlobalLoggerScope, Syrator.Extensions.Logging.GlobalLoggerScope>();

            // true hands the logger to the provider, which disposes it; AddDebug also adds the
            // Debug output provider.
            builder
                .AddSerilog(logger, true)
                .AddDebug();

            // Runs last so a console provider added earlier is removed; the console sink above
            // takes its place.
            RemoveMicrosoftConsoleLogger(builder);

            return builder;
        }

        private static void RemoveMicrosoftConsoleLogger(ILoggingBuilder builder)
        {
            // The Microsoft.Extensions.Logging console logger is hard-wired so there is no option to disable it other than 
            // by removing it from the service collection. This is not optimal as the source can be unified with Serilog.
            // This is the way of doing it until this issue is resolved: https://github.com/aspnet/Announcements/issues/145
            ServiceDescriptor descriptor = builder.Services.SingleOrDefault(i =>
                i.Lifetime == ServiceLifetime.Singleton
                && i.ServiceType == typeof(ILoggerProvider)
                && i.ImplementationType?.FullName == "Microsoft.Extensions.Logging.Console.ConsoleLoggerProvider");

            if (descriptor != null)
            {
                builder.Services.Remove(descriptor);
            }
        }
    }
}
