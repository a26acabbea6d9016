/*
 * Checks two configuration extensions on in-memory settings. The first binds and validates the
 * bootstrap section, which is refused when the identity is missing or the configuration is empty.
 * The second sets up the Serilog-based logging, with a minimum level, a per-source override and a
 * ServiceName property on every event. An in-memory sink receives the events in place of console
 * and JSON output.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Serilog.Core;
using Serilog.Events;
using Syrator.Extensions.Configuration;
using BootstrapConfiguration = Syrator.Extensions.Configuration.Bootstrap.BootstrapConfiguration;
using BootstrapConfigurationException = Syrator.Extensions.Configuration.Bootstrap.BootstrapConfigurationException;
using Syrator.Extensions.Logging;
using Xunit;

namespace Enterprise.Tests.Extensions
{
    public class ExtensionsTests
    {
        /// <summary>
        /// Keeps every Serilog event in emission order, so the test can assert exactly which
        /// messages got past the level and filter rules.
        /// </summary>
        private class CollectingSink : ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();

            public void Emit(LogEvent logEvent) => Events.Add(logEvent);
        }

        /// <summary>
        /// Builds the configuration from key and value pairs; a repeated key makes ToDictionary
        /// throw.
        /// </summary>
        private static IConfiguration Configuration(params (string Key, string Value)[] values) =>
            new ConfigurationBuilder().AddInMemoryCollection(values.ToDictionary(i => i.Key, i => i.Value)).Build();

        [Fact]
        public void BootstrapConfigurationIsBoundAndValidated()
        {
            var configuration = Configuration(
                ("Bootstrap:EnvironmentPrefix", "test"),
                ("Bootstrap:AuthorizationServiceUrl", "http://127.0.0.1/auth"),
                ("Bootstrap:Identity:ClientId", "client"),
                ("Bootstrap:Identity:Password", "secret"));

            var bootstrap = configuration.GetBootstrapConfiguration();
            Assert.Equal("client", bootstrap.Identity.ClientId);

            // The validating provider finds the section by name and runs Validate.
            var provided = configuration.GetConfiguration<BootstrapConfiguration>(NullLoggerFactory.Instance, "Bootstrap");
            Assert.Equal("http://127.0.0.1/auth", provided.AuthorizationServiceUrl);

            // Authentication is on by default, so a service URL without an identity is refused.
            var noIdentity = Configuration(("Bootstrap:EnvironmentPrefix", "test"), ("Bootstrap:AuthorizationServiceUrl", "http://127.0.0.1/auth"));
            // A configuration with no keys at all is refused on the next line as well.
            Assert.Throws<BootstrapConfigurationException>(() => noIdentity.GetBootstrapConfiguration());
            Assert.Throws<BootstrapConfigurationException>(() => Configuration().GetBootstrapConfiguration());
        }

        [Fact]
        public void SyratorLoggingAppliesLevelsFiltersAndProperties()
        {
            var sink = new CollectingSink();
            // Console and JSON output are off, so the sink is the only writer; Debug is the floor,
            // and sources under "Noisy" need at least Warning.
            var options = new SyratorLoggingOptions
            {
                IsConsoleLoggingEnabled = false,
                IsJsonLoggingEnabled = false,
                MinimumLogLevel = LogLevel.Debug,
                LogFilters = new[] { new SyratorLogFilter { SourceContext = "Noisy", OverridenLevel = LogEventLevel.Warning } }
            }.SetServiceName("Tests");

            var services = new ServiceCollection()
                .AddLogging(builder => builder.ConfigureSyratorLogging(new Serilog.LoggerConfiguration().WriteTo.Sink(sink), options));
            using (var provider = services.BuildServiceProvider())
            {
                var loggerFactory = provider.GetRequiredService<ILoggerFactory>();
                // "Noisy.Part" falls under the "Noisy" filter, so this Information message is
                // dropped.
                loggerFactory.CreateLogger("Noisy.Part").LogInformation("filtered out");
                loggerFactory.CreateLogger("Noisy.Part").LogWarning("kept warning");
                loggerFactory.CreateLogger("App").LogDebug("kept debug");
                loggerFactory.CreateLogger("App").LogTrace("below minimum");
            }

            // Only two of the four messages survive: the Information one fails the Noisy override,
            // and the Trace one is below the Debug minimum.
            Assert.Equal(new[] { "kept warning", "kept debug" }, sink.Events.Select(i => i.RenderMessage()));
            // The property is a string, so Serilog renders it with quotes.
            Assert.All(sink.Events, i => Assert.Equal("\"Tests\"", i.Properties["ServiceName"].ToString()));
        }
    }
}
