using System;
using Serilog;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;

namespace Syrator.Maintenance.WindowsService.Logging
{
    /// <summary>
    /// Adds a property whose value is read anew for every log event, so a value that changes while
    /// the service runs (the terminal's configuration) is logged as it is at that moment.
    /// </summary>
    public static class LoggerEnrichmentConfigurationExtensions
    {
        public static LoggerConfiguration WithDynamicProperty(this LoggerEnrichmentConfiguration enrichmentConfiguration, string name, Func<object> valueProvider)
            => enrichmentConfiguration.With(new DynamicPropertyEnricher(name, valueProvider));

        private sealed class DynamicPropertyEnricher : ILogEventEnricher
        {
            private readonly string _name;
            private readonly Func<object> _valueProvider;

            public DynamicPropertyEnricher(string name, Func<object> valueProvider)
            {
                _name = name;
                _valueProvider = valueProvider;
            }

            public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
                => logEvent.AddOrUpdateProperty(propertyFactory.CreateProperty(_name, _valueProvider()));
        }
    }
}
