using System.Collections.Concurrent;
using System.Reflection;

using Microsoft.Extensions.Logging;

namespace Syrator.Extensions.Logging
{
    public class SyratorLoggingOptions
    {
        /// <summary>
        /// 10 * 1024 * 1024 = 10,485,760 bytes.
        /// </summary>
        private const int TenMegabytes = 10 * 1024 * 1024;

        /// <summary>
        /// Every pair is added as a property to each entry when the logger is built; later changes
        /// do not reach a logger that already exists.
        /// </summary>
        public ConcurrentDictionary<string, object> AdditionalProperties { get; set; } = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Defaults to 10,485,760 (10 megabytes) which is the default value for Serilog's FileSizeLimitBytes.
        /// </summary>
        public long FileSizeLimitBytes { get; set; } = TenMegabytes;

        /// <summary>
        /// If set to true, appends machine name to the rolling file log paths.
        /// </summary>
        public bool IncludeMachineNameInFileName { get; set; } = true;

        public bool IsConsoleLoggingEnabled { get; set; } = true;

        public bool IsJsonLoggingEnabled { get; set; } = true;

        /// <summary>
        /// Minimum log level. This log level will apply to the logger itself so more granular log settings, such as
        /// <see cref="JsonMinimumLogLevel"/> or <see cref="LogFilters"/>, cannot override this value. Defaults to
        /// <see cref="LogLevel.Information"/>.
        /// </summary>
        public LogLevel MinimumLogLevel { get; set; } = LogLevel.Information;

        /// <summary>
        /// If not specified, will inherit <see cref="MinimumLogLevel"/>.
        /// </summary>
        public LogLevel? ConsoleMinimumLogLevel { get; set; }

        /// <summary>
        /// If not specified, will inherit <see cref="MinimumLogLevel"/>.
        /// </summary>
        public LogLevel? JsonMinimumLogLevel { get; set; }

        /// <summary>
        /// If not specified, will inherit <see cref="MinimumLogLevel"/>.
        /// </summary>
        public LogLevel? PlainTextMinimumLogLevel { get; set; }

        /// <summary>
        /// These settings can override the <see cref="MinimumLogLevel"/> and control the minimum log level on a more granular level.
        /// </summary>
        public SyratorLogFilter[] LogFilters { get; set; }

        /// <summary>
        /// Off by default, unlike JSON and console output.
        /// </summary>
        public bool IsPlainTextLoggingEnabled { get; set; }

        /// <summary>
        /// Required when JSON or plain text file logging is enabled.
        /// </summary>
        public string PathAndFileNameBase { get; set; }

        /// <summary>
        /// Defaults to 50. Passing 0 (zero) disables retention.
        /// </summary>
        public int RetainedFileLimitCount { get; set; } = 50;

        /// <summary>
        /// A null or empty name throws; setting an existing name replaces its value, so the last
        /// call wins.
        /// </summary>
        public SyratorLoggingOptions SetAdditionalProperty(string propertyName, object value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new System.ArgumentException(nameof(propertyName));
            }

            AdditionalProperties.AddOrUpdate(propertyName, value, (key, val) => value);

            return this;
        }

        public SyratorLoggingOptions SetServiceName(string serviceName)
        {
            // Stored under "ServiceName" and shown on every entry.
            return SetAdditionalProperty("ServiceName", serviceName);
        }

        public SyratorLoggingOptions SetServiceVersion(Assembly assembly)
        {
            // Throws NullReferenceException if the assembly has no AssemblyFileVersionAttribute.
            string assemblyFileVersion = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>().Version;

            return SetAdditionalProperty("ServiceVersion", assemblyFileVersion);
        }
    }
}
