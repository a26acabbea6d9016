/*
 * Creates the journal event log table if it is missing. It uses a connection from the injected
 * factory and the table and column names that JournalEventLogRepository publishes. Because
 * EnsureSchemaIsCurrent runs a single CREATE TABLE IF NOT EXISTS, repeated calls leave an existing
 * table and its rows untouched. Any failure is logged and swallowed.
 */
using Microsoft.Extensions.Logging;
using Pos.Register.Data.DataAccess;

namespace Pos.Register.Data.Schema
{
    public class JournalEventLogSchemaManager : IJournalEventLogSchemaManager
    {
        private readonly IJournalEventLogConnectionFactory _connectionFactory;
        private readonly ILogger _logger;

        public JournalEventLogSchemaManager(IJournalEventLogConnectionFactory connectionFactory, ILoggerFactory loggerFactory)
        {
            _connectionFactory = connectionFactory;
            _logger = loggerFactory?.CreateLogger<JournalEventLogSchemaManager>();
        }

        public void EnsureSchemaIsCurrent()
        {
            try
            {
                var connection = _connectionFactory.Create()
                    .CreateCommand();
                // Id autoincrements and every other column is NOT NULL, so an insert must supply
                // the business date, source sequence, source, status, type, created time, terminal
                // id and both event strings.
                connection.CommandText = $"CREATE TABLE IF NOT EXISTS [{JournalEventLogRepository.TableName}] ([Id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT,[{JournalEventLogRepository.BusinessDateColumn}] DATE NOT NULL,[{JournalEventLogRepository.SourceSequenceColumn}] INTEGER NOT NULL,[{JournalEventLogRepository.SourceColumn}] INTEGER NOT NULL,[{JournalEventLogRepository.StatusColumn}] INTEGER NOT NULL,[{JournalEventLogRepository.TypeColumn}] STRING NOT NULL,[{JournalEventLogRepository.CreatedTimeColumn}] DATE NOT NULL,[{JournalEventLogRepository.TerminalIdColumn}] INTEGER NOT NULL,[{JournalEventLogRepository.EventXmlColumn}] STRING NOT NULL,[{JournalEventLogRepository.EventJsonColumn}] STRING NOT NULL)";
                connection.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                // Only the message is logged and nothing is rethrown, so a caller cannot tell that
                // the table may be missing.
                _logger.LogError($"'{ex.Message}' occurred while ensuring Journal Event Log schema is current");
            }
        }
    }
}
