/*
 * Appends a report string as a row in a local SQLite database whose path comes from
 * Report:ErrorReportingDbFile or a built-in default. The database must already exist. A missing
 * file or a failed write is logged as a warning and swallowed, so the caller gets no exception
 * from a failed write.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace InStore.CommunicationHub.Logging.Report;

public class RemoteReportingRepository : IRemoteReportingRepository
{
    private const string ErrorReportingDbFile = @"C:\Syrator\Pos\PosError.db";
    private readonly ILogger<RemoteReportingRepository> _logger;
    private readonly string _errorReportingDbFile;

    public RemoteReportingRepository(ILogger<RemoteReportingRepository> logger, IConfiguration configuration)
    {
        _logger = logger;
        _errorReportingDbFile = configuration["Report:ErrorReportingDbFile"] ?? ErrorReportingDbFile;
    }

    public async Task WriteReportAsync(string report)
    {
        var connectionString = GetConnectionString();

        // The existence check keeps SQLite from creating a new, empty database at the configured
        // path, which would have no CriticalError table.
        if (connectionString == string.Empty)
        {
            _logger.LogWarning("Warning: Database file for Remote Reporting not found.");
            return;
        }

        try
        {
            using var connection = new SqliteConnection(connectionString);

            await connection.OpenAsync();

            using var command = connection.CreateCommand();

            // The text is passed as a parameter, so report text containing quotes is stored
            // verbatim; the CriticalError table with an Error column must already exist.
            command.CommandText = "INSERT INTO CriticalError (Error) VALUES (@error)";
            command.Parameters.AddWithValue("@error", report);

            await command.ExecuteNonQueryAsync();
        }
        catch (SqliteException ce)
        {
            _logger.LogWarning(ce, $"Db error writing Remote Report: {ce.Message}");
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, $"Unexpected error writing Remote Report: {ex.Message}");
        }
    }

    private string GetConnectionString()
    {
        if (File.Exists(_errorReportingDbFile))
        {
            return $"Data Source={_errorReportingDbFile}";
        }

        return string.Empty;
    }
}
