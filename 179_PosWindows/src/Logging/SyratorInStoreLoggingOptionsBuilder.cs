/*
 * Copies the legacy logging options field by field into in-store options, adds the remote
 * reporting switch and provider, and makes the log file path absolute.
 */
using System;
using System.IO;
using AssemblyWrapper;
using Syrator.Extensions.Logging.Legacy;
using Syrator.InStore.Logging.ErrorReporting.ReportingTask;

namespace Pos.Windows.Logging
{
    public class SyratorInStoreLoggingOptionsBuilder
    {
        public SyratorInStoreLoggingOptions Build(bool isRemoteErrorReportingEnabled, Func<IErrorReportingService> errorReportingServiceProvider,
            SyratorLegacyLoggingOptions legacyOptions, IAssembly assembly)
        {
            var syratorInStoreLoggingOptions = new SyratorInStoreLoggingOptions
            {
                ErrorReportingServiceProvider = errorReportingServiceProvider,
                EventLogLogName = legacyOptions.EventLogLogName,
                EventLogSourceName = legacyOptions.EventLogSourceName,
                FileSizeLimitBytes = legacyOptions.FileSizeLimitBytes,
                IsConsoleLoggingEnabled = legacyOptions.IsConsoleLoggingEnabled,
                IsEventLogLoggingEnabled = legacyOptions.IsEventLogLoggingEnabled,
                IsJsonLoggingEnabled = legacyOptions.IsJsonLoggingEnabled,
                IsPlainTextLoggingEnabled = legacyOptions.IsPlainTextLoggingEnabled,
                IsRemoteErrorReportingEnabled = isRemoteErrorReportingEnabled,
                MinimumLogLevel = legacyOptions.MinimumLogLevel,
                PathAndFileNameBase = TryBuildAbsolutePathAndFileNameBase(assembly, legacyOptions.PathAndFileNameBase),
                RetainedFileLimitCount = legacyOptions.RetainedFileLimitCount
            };

            return syratorInStoreLoggingOptions;
        }

        private string TryBuildAbsolutePathAndFileNameBase(IAssembly assembly, string pathAndFileNameBase)
        {
            // A rooted path is returned unchanged. Paths that come from the boolean overload are
            // already rooted there against the base directory, so they take this branch.
            if (Path.IsPathRooted(pathAndFileNameBase))
            {
                return pathAndFileNameBase;
            }

            // Only a relative path reaches this line: for example, 'logs\pos' becomes the entry
            // assembly's folder joined with 'logs\pos'.
            return Path.Combine(Path.GetDirectoryName(assembly.GetEntryAssembly().Location), pathAndFileNameBase);
        }
    }
}
