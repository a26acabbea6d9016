using System;
using System.Diagnostics;

/// <summary>
/// Manages error logging and output in the event log.
/// </summary>
internal class Logger
{
    private const string source = "Pos.Launcher";
    private const string log = "Syrator";

    /// <summary>
    /// Writes an event in the event log.
    /// </summary>
    /// <param name="message">The event message.</param>
    /// <param name="type">The event log entry type.</param>
    private static void Log(string message, EventLogEntryType type)
    {
        try
        {
            // Creating an event source needs administrative rights; when it fails, the catch below
            // drops the message, so a launch by a standard user may leave no record.
            if (!EventLog.SourceExists(source))
            {
                // The source is bound to this dedicated log, so its entries never go to the
                // Application log.
                EventLog.CreateEventSource(source, log);
            }
            EventLog.WriteEntry(source, message, type);
        }
        catch
        {
            // Cannot log exceptions. Skip.
            return;
        }
    }

    /// <summary>
    /// Writes an information log event.
    /// </summary>
    /// <param name="message">The event message.</param>
    internal static void LogInformation(string message)
    {
        Log(message, EventLogEntryType.Information);
    }

    /// <summary>
    /// Writes an error log event.
    /// </summary>
    /// <param name="message">The event message.</param>
    /// <param name="ex">Optional exception.</param>
    internal static void LogError(string message, Exception ex = null)
    {
        string eventMessage = message;
        if (ex != null)
        {
            // The exception text follows on a new line, so the stack trace stays apart from the
            // summary.
            eventMessage = eventMessage + Environment.NewLine + ex.ToString();
        }
        Log(eventMessage, EventLogEntryType.Error);
    }
}
