/*
 * Deletes dated log files that are older than the configured retention from the logs folder beside
 * the entry assembly. PurgeOldLogs lists files matching instore-api-*.log, reads the date from
 * each name and removes those dated before the cutoff. GetLogFolder is static, so logger setup can
 * reach the same folder before dependency injection exists.
 */
using Microsoft.Extensions.Options;
using System.Globalization;
using System.Reflection;

namespace InStore.CommunicationHub.Logging;

internal class LogHelper : ILogHelper
{
    public const string LogsFolder = "logs";
    private readonly LoggingOptions _loggingOptions;

    public LogHelper(IOptions<LoggingOptions> loggingOptions)
    {
        _loggingOptions = loggingOptions.Value;
    }

    public void PurgeOldLogs()
    {
        var thresholdDate = DateTime.UtcNow.AddDays(-_loggingOptions.RetentionDays);
        var logFolder = GetLogFolder();

        foreach (var file in Directory.GetFiles(logFolder, "instore-api-*.log"))
        {
            var fileName = Path.GetFileName(file);

            // The date in the name is read as midnight, so with RetentionDays 30 a file dated
            // exactly 30 days ago is already before the cutoff. Names whose date will not parse
            // are kept.
            if (TryParseDateFromFileName(fileName, out var fileDate) && fileDate < thresholdDate)
            {
                File.Delete(file);
            }
        }
    }

    private bool TryParseDateFromFileName(string fileName, out DateTime logDate)
    {
        logDate = DateTime.MinValue;
        var nameParts = fileName.Split('-');

        // For instore-api-yyyyMMdd-001.log the split gives four parts, and index 2 holds the date.
        if (nameParts.Length >= 3)
        {
            var datePart = nameParts[2];

            if (DateTime.TryParseExact(datePart, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedDate))
            {
                logDate = parsedDate;
                return true;
            }
        }
        return false;
    }

    public static string GetLogFolder()
    {
        var folder = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly()!.Location)!, LogsFolder);
        Directory.CreateDirectory(folder);
        return folder;
    }
}
