/*
 * Wires the file-based legacy logging into a logging builder, making a relative log path absolute
 * first so the log location does not depend on the process working directory.
 */
using System.IO;
using System.Reflection;
using Syrator.Extensions.Logging;
using Syrator.Extensions.Logging.Legacy;
using Microsoft.Extensions.Logging;
using Serilog;

namespace Pos.InStore.CommunicationHub.WindowsService.Logging
{
    public static class LoggingBuilderExtensions
    {
        public static ILoggingBuilder AddCommunicationHubLogging(this ILoggingBuilder builder, SyratorLegacyLoggingOptions legacyOptions)
        {
            var loggerConfiguration = new LoggerConfiguration();
            // Overwrites the caller's options object in place, so anything else holding it sees
            // the absolute path too.
            legacyOptions.PathAndFileNameBase = TryBuildAbsolutePathAndFileNameBase(legacyOptions.PathAndFileNameBase);
            builder.AddSyratorLogging(loggerConfiguration, legacyOptions);

            return builder;
        }

        private static string TryBuildAbsolutePathAndFileNameBase(string pathAndFileNameBase)
        {
            if (Path.IsPathRooted(pathAndFileNameBase))
            {
                return pathAndFileNameBase;
            }

            // A relative base is resolved against the executable's folder, e.g. "pos.logging" with
            // the exe in D:\App becomes D:\App\pos.logging.
            var rootPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            return Path.Combine(rootPath, pathAndFileNameBase);
        }
    }
}
