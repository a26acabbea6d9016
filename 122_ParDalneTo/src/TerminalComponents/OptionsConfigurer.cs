/*
 * Central options source for the data feed. The Configure methods fill each options type with
 * fixed timings or with the connection string and terminal identity taken from the host's
 * DataFeedOptions; the PostConfigure methods then call each type's Validate, so a bad value
 * surfaces as an exception when those options are first resolved. NonOrderDataPublisherOptions and
 * AwsClientFacadeOptions are only validated here, never configured.
 */
using System;
using System.IO;
using Microsoft.Extensions.Options;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// Gives every data-feed options type its values (the terminal's identity from
    /// <see cref="DataFeedOptions" />, the timings below) and validates each once configured.
    /// AddOptions registers it only for the interfaces it implements here.
    /// </summary>
    internal class OptionsConfigurer :
        IConfigureNamedOptions<BackgroundServiceOptions>,
        IPostConfigureOptions<BackgroundServiceOptions>,
        IConfigureOptions<SqliteConnectionFactoryOptions>,
        IPostConfigureOptions<SqliteConnectionFactoryOptions>,
        IConfigureOptions<OutboxPurgerOptions>,
        IPostConfigureOptions<OutboxPurgerOptions>,
        IConfigureOptions<ConfigurationRefresherOptions>,
        IPostConfigureOptions<ConfigurationRefresherOptions>,
        IConfigureOptions<NonOrderDataPopulatorOptions>,
        IPostConfigureOptions<NonOrderDataPopulatorOptions>,
        IConfigureOptions<NonOrderDataKinesisRequestFactoryOptions>,
        IPostConfigureOptions<NonOrderDataKinesisRequestFactoryOptions>,
        IPostConfigureOptions<NonOrderDataPublisherOptions>,
        IPostConfigureOptions<AwsClientFacadeOptions>,
        IConfigureOptions<RequestContextFactoryOptions>,
        IPostConfigureOptions<RequestContextFactoryOptions>
    {
        private readonly DataFeedOptions _dataFeedOptions;

        public OptionsConfigurer(IOptions<DataFeedOptions> dataFeedOptions)
        {
            _dataFeedOptions = dataFeedOptions?.Value ?? throw new ArgumentNullException(nameof(dataFeedOptions));
        }

        /// <summary>
        /// The unnamed overload forwards with the default name, so default background options get
        /// zero initial delay like every name other than the publication manager's.
        /// </summary>
        public void Configure(BackgroundServiceOptions options) => Configure(Options.DefaultName, options);

        public void Configure(string name, BackgroundServiceOptions options)
        {
            // Every background manager waits 30 seconds before restarting a failed loop;
            // OutboxPopulationManager passes this value to its StartStopManager as the restart
            // delay.
            options.AutoRestartDelay = TimeSpan.FromSeconds(30);
            // The outbox is filled before it is first published.
            options.InitialDelay = name == OutboxPublicationManager.OptionsName ? TimeSpan.FromSeconds(10) : TimeSpan.Zero;
        }

        public void Configure(SqliteConnectionFactoryOptions options)
        {
            // Without a host connection string the database is DataFeed.db in the application's
            // base directory; an empty but non-null host string is kept as is and then rejected by
            // Validate.
            options.ConnectionString = _dataFeedOptions.ConnectionString
                ?? "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataFeed.db");
        }

        /// <summary>
        /// Outbox purger retention is fixed at seven days.
        /// </summary>
        public void Configure(OutboxPurgerOptions options) => options.DataRetentionDays = 7;

        public void Configure(ConfigurationRefresherOptions options)
        {
            options.ErrorDelay = TimeSpan.FromSeconds(30);
            // Both refreshers share these: a refresh every five minutes, or 30 seconds after a
            // failure.
            options.RefreshInterval = TimeSpan.FromMinutes(5);
        }

        public void Configure(NonOrderDataPopulatorOptions options)
        {
            options.ErrorDelay = TimeSpan.FromSeconds(30);
            // Non-order populator timings: population every minute, or 30 seconds after a failure.
            options.PopulationInterval = TimeSpan.FromMinutes(1);
        }

        /// <summary>
        /// The Kinesis factory and the request context factory get identical identity values from
        /// DataFeedOptions; an empty location ID or zero terminal ID fails the factory's Validate.
        /// </summary>
        public void Configure(NonOrderDataKinesisRequestFactoryOptions options)
        {
            options.LocationId = _dataFeedOptions.LocationId;
            options.TerminalId = _dataFeedOptions.TerminalId;
            options.TerminalVersion = _dataFeedOptions.TerminalVersion;
        }

        public void Configure(RequestContextFactoryOptions options)
        {
            options.LocationId = _dataFeedOptions.LocationId;
            options.TerminalId = _dataFeedOptions.TerminalId;
            options.TerminalVersion = _dataFeedOptions.TerminalVersion;
        }

        /// <summary>
        /// Options runs post-configuration after every Configure step for the name, so each
        /// Validate sees the final values.
        /// </summary>
        public void PostConfigure(string name, BackgroundServiceOptions options) => options.Validate(name);
        public void PostConfigure(string name, SqliteConnectionFactoryOptions options) => options.Validate(name);
        public void PostConfigure(string name, OutboxPurgerOptions options) => options.Validate(name);
        public void PostConfigure(string name, ConfigurationRefresherOptions options) => options.Validate(name);
        public void PostConfigure(string name, NonOrderDataPopulatorOptions options) => options.Validate(name);
        public void PostConfigure(string name, NonOrderDataKinesisRequestFactoryOptions options) => options.Validate(name);
        public void PostConfigure(string name, NonOrderDataPublisherOptions options) => options.Validate(name);
        public void PostConfigure(string name, AwsClientFacadeOptions options) => options.Validate(name);
        public void PostConfigure(string name, RequestContextFactoryOptions options) => options.Validate(name);
    }
}
