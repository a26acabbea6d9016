/*
 * Wires Serilog into the host. UseLogging registers LoggingOptions from the LoggingOptions section
 * and the LogHelper singleton, then configures Serilog from those options once the service
 * provider exists. Each configuration run writes to a fresh file, named by GetNextLogFileName, in
 * the shared logs folder.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Serilog;
using Serilog.Events;

namespace InStore.CommunicationHub.Logging;

public static class LoggerConfigurationExtensions
{
    public static IHostBuilder UseLogging(this IHostBuilder builder)
    {
        builder.ConfigureServices((context, services) =>
        {
            services.Configure<LoggingOptions>(context.Configuration.GetSection("LoggingOptions"));
            services.AddSingleton<ILogHelper, LogHelper>();
        });

        return builder.UseSerilog((context, services, configs) =>
        {
            var options = services.GetRequiredService<IOptions<LoggingOptions>>().Value;

            // Parsing is case-sensitive, so a value like debug or an unknown name falls back to
            // Information.
            if (!Enum.TryParse<LogEventLevel>(options.LogLevel, out var logLevel))
            {
                logLevel = LogEventLevel.Information;
            }

            var filePath = GetNextLogFileName();

            // With the default MaxLogSizeInMb of 10 the size cap is 10,485,760 bytes; when a file
            // reaches it, Serilog rolls to a new file instead of stopping writes.
            configs.MinimumLevel.Is(logLevel)
                .WriteTo.File(
                    filePath,
                    formatProvider:null,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level}] {Message} {Properties:j} {NewLine}{Exception}",
                    fileSizeLimitBytes: options.MaxLogSizeInMb * 1024 * 1024,
                    rollOnFileSizeLimit: true,
                    shared: false,
                    retainedFileCountLimit: 31,
                    retainedFileTimeLimit: TimeSpan.FromDays(30))
                .Enrich.FromLogContext();
        });
    }

    /// <summary>
    /// Generates a new log file name based on the current date and an incrementing 3-digit counter.
    /// Ensures unique file naming within the same day while maintaining chronological order.
    /// </summary>
    /// <returns>The full path of the next available log file.</returns>
    public static string GetNextLogFileName()
    {
        string logFolder = LogHelper.GetLogFolder();
        var date = DateTime.UtcNow.ToString("yyyyMMdd");
        var counter = 0;
        string filePath;

        // The counter starts at 1 and stops at the first free name, so with -001 and -002 present
        // it returns -003. Once it reaches 999 it returns the -999 path, even if that file exists.
        do
        {
            counter++;
            filePath = Path.Combine(logFolder, $"instore-api-{date}-{counter:D3}.log");
        }
        while (File.Exists(filePath) && counter < 999);

        return filePath;
    }
}
