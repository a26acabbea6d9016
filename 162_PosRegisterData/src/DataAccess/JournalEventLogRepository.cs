/*
 * Writes journal events as rows of one SQLite table and deletes rows past a configured age. Each
 * insert stores the event twice, once as XML from StatePersister and once as JSON, alongside its
 * business date, sequence, source, status, type, terminal and creation time. Both operations take
 * the shared connection from the factory and build parameterized commands through one helper.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Pos.State;
using Pos.State.Events;
using Pos.State.Persistence;
using System;
using System.Data;
using System.Data.Common;
using Pos.State.Data;

namespace Pos.Register.Data.DataAccess
{
    public class JournalEventLogRepository : IJournalEventLogRepository
    {
        private readonly IJournalEventLogConnectionFactory _connectionFactory;
        private readonly JournalEventLogOptions _options;

        /// <summary>
        /// Null-valued and default-valued members are left out of the JSON written to the EventJson
        /// column.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ContractResolver = new SkipEmptyCollectionsContractResolver(),
        };

        /// <summary>
        /// Table and column names are spliced directly into the SQL text, while values go through
        /// parameters named after the columns. Changing one of these fields changes every statement
        /// built here.
        /// </summary>
        public static string TableName = "JournalEventLogs";
        public static string BusinessDateColumn = "BusinessDate";
        public static string SourceSequenceColumn = "SourceSequence";
        public static string SourceColumn = "Source";
        public static string StatusColumn = "Status";
        public static string TypeColumn = "Type";
        public static string TerminalIdColumn = "TerminalId";
        public static string CreatedTimeColumn = "CreatedTime";
        public static string EventXmlColumn = "EventXml";
        public static string EventJsonColumn = "EventJson";

        public JournalEventLogRepository(IJournalEventLogConnectionFactory connectionFactory, IOptions<JournalEventLogOptions> options)
        {
            _connectionFactory = connectionFactory;
            _options = options?.Value ?? throw new ArgumentNullException(nameof(options));
        }

        public void AddJournalEvent(EventBase evt, JournalEntryStatus status)
        {
            // The column list and the @-parameter list must stay in the same order and count; the
            // values are bound below under matching names.
            string cmdText = $"INSERT INTO [{TableName}] " +
                             $"({BusinessDateColumn}, {SourceSequenceColumn}, {SourceColumn}, {StatusColumn}, {TypeColumn}, {TerminalIdColumn}, {CreatedTimeColumn}, {EventXmlColumn}, {EventJsonColumn}) " +
                             "VALUES " +
                             $"(@{BusinessDateColumn}, @{SourceSequenceColumn}, @{SourceColumn}, @{StatusColumn}, @{TypeColumn}, @{TerminalIdColumn}, @{CreatedTimeColumn}, @{EventXmlColumn}, @{EventJsonColumn})";

            var conn = _connectionFactory.Create();
            var addCmd = conn.CreateCommand();
            addCmd.CommandText = cmdText;

            // The business date is stored with its time part stripped. Status is stored as its
            // integer value and Type as its name.
            addCmd.Parameters.Add(GenerateParameter(BusinessDateColumn, evt.BusinessDate.Date));
            addCmd.Parameters.Add(GenerateParameter(SourceSequenceColumn, evt.Sequence));
            addCmd.Parameters.Add(GenerateParameter(SourceColumn, evt.Source));
            addCmd.Parameters.Add(GenerateParameter(StatusColumn, (int)status));
            addCmd.Parameters.Add(GenerateParameter(TypeColumn, evt.Type.ToString()));
            addCmd.Parameters.Add(GenerateParameter(TerminalIdColumn, evt.TerminalId));
            addCmd.Parameters.Add(GenerateParameter(CreatedTimeColumn, evt.Created));
            addCmd.Parameters.Add(GenerateParameter(EventXmlColumn, StatePersister.WriteEventToXml(evt)));
            addCmd.Parameters.Add(GenerateParameter(EventJsonColumn, JsonConvert.SerializeObject(evt, _jsonSerializerSettings)));

            addCmd.ExecuteNonQuery();
        }

        public void ClearStaleJournalEvents()
        {
            // The cutoff is local midnight NumberDaysToStore days before today. With the default
            // of 30, rows dated on or before that day are deleted, which keeps today plus the 29
            // days before it.
            var time = DateTime.Today.Subtract(TimeSpan.FromDays(_options.NumberDaysToStore));
            string cmdText = $"DELETE FROM {TableName} WHERE {BusinessDateColumn} <= @{BusinessDateColumn}";

            var conn = _connectionFactory.Create();
            var deleteCmd = conn.CreateCommand();
            deleteCmd.CommandText = cmdText;

            deleteCmd.Parameters.Add(GenerateParameter(BusinessDateColumn, time));

            deleteCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Generate the sqlite parameter.
        /// </summary>
        /// <param name="paramName">Parameter name</param>
        /// <param name="paramValue">value</param>
        /// <returns>SqliteParameter</returns>
        private DbParameter GenerateParameter(string paramName, object paramValue)
        {
            var parameter = new Microsoft.Data.Sqlite.SqliteParameter(paramName, paramValue);
            var paramValueString = paramValue as string;
            // Strings of 4000 or more characters get DbType.String set explicitly. All other
            // values keep the type inferred from the value.
            if (paramValueString != null && paramValueString.Length >= 4000)
            {
                parameter.DbType = DbType.String;
            }
            return parameter;
        }
    }
}
