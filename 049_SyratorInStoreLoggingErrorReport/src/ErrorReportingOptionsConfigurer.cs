/*
 * Binds the "ErrorReporting" configuration section onto ErrorReportingOptions and then validates
 * the result, so a missing or blank SQLite connection string throws when the options are first
 * built.
 */
using System;
using Syrator.Extensions.Configuration;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Syrator.InStore.Logging.ErrorReporting
{
    public class ErrorReportingOptionsConfigurer : IConfigureOptions<ErrorReportingOptions>, IPostConfigureOptions<ErrorReportingOptions>
    {
        private const string ConfigurationSectionName = "ErrorReporting";
        private readonly IConfiguration _configuration;

        public ErrorReportingOptionsConfigurer(IConfiguration configuration)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public void Configure(ErrorReportingOptions options)
        {
            // Bind only overwrites properties present in the section, so absent keys keep the
            // defaults below; for example, a section holding only SqliteConnectionString leaves
            // ErrorReportBatchSize at 200.
            _configuration.GetSection(ConfigurationSectionName).Bind(options);
        }

        public void PostConfigure(string name, ErrorReportingOptions options)
        {
            // Runs after every Configure step and ignores the name, so validation sees the fully
            // bound options of any named instance.
            options.Validate();
        }
    }

    public class ErrorReportingOptions
    {
        public string SqliteConnectionString { get; set; }

        public int InitialRetryDelaySeconds { get; set; } = 20;

        public int MaximumConcurrentTaskCount { get; set; } = 2;

        public int MaximumRetryCount { get; set; } = 5;

        public int TaskMonitoringIntervalSeconds { get; set; } = 2;

        public int ErrorReportBatchSize { get; set; } = 200;

        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(SqliteConnectionString))
            {
                throw new ConfigurationException("SqliteConnectionString is required.");
            }
        }
    }
}
