using System;
using System.Configuration;
using Syrator.Extensions.Logging.Legacy;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;
using Microsoft.Extensions.Logging;

namespace Pos.Windows.Logging
{
    /// <summary>
    /// Extends the legacy logging options with remote error reporting. That reporting defaults to
    /// critical-level events only.
    /// </summary>
    public class SyratorInStoreLoggingOptions : SyratorLegacyLoggingOptions
    {
        /// <summary>
        ///   Error reporting service provider.
        /// </summary>
        public Func<IErrorReportingService> ErrorReportingServiceProvider { get; set; }

        public bool IsRemoteErrorReportingEnabled { get; set; }

        /// <summary>
        ///   Minimum log level for remote error reporting.
        /// </summary>
        public LogLevel RemoteErrorReportingMinimumLogLevel { get; set; } = LogLevel.Critical;

        public SyratorInStoreLoggingOptions()
        {
            // Feature from core logging library isn't required for InStore application logging.
            AddServiceVersion = false;
        }

        /// <summary>
        /// Fails at configuration time rather than on the first logged error when reporting is on
        /// but no service provider was given.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            if (IsRemoteErrorReportingEnabled && ErrorReportingServiceProvider == null)
            {
                throw new ConfigurationErrorsException("'ErrorReportingServiceProvider' must be set when error reporting is enabled.");
            }
        }
    }
}
