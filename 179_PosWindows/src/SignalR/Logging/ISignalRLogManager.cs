using System;

namespace Pos.Windows.SignalR.Logging
{
    /// <summary>
    /// Defines the interface for logging information about SignalR communication between the Terminal and Configurator
    /// </summary>
    public interface ISignalRLogManager
    {
        /// <summary>
        /// Performs any initialization necessary for the mechanics of the logging to occur.
        /// </summary>
        void Initialize();
        
        /// <summary>
        /// Logs a critical error.  Critical errors are reported to, and persisted at the BMS until retrieved.  Additionally, the log includes the calling stack of the
        /// location this method was called.
        /// </summary>
        /// <param name="exception">The exception to be logged.</param>
        /// <param name="message">An additional message providing context for this exception.</param>
        /// <param name="logType">Indicates the type of log this entry is to be considered.</param>
        void LogCritical(Exception exception, string message, LogTypes logType);

        /// <summary>
        /// Logs a critical warning.  Critical warnings are reported to, and persisted at the BMS until retrieved.  Additionally, the log includes the calling stack of the
        /// location this method was called.
        /// </summary>
        /// <param name="message">A message explaining why the warning message occurred.</param>
        /// <param name="logType">Indicates the type of log this entry is to be considered.</param>
        void LogCritical(string message, LogTypes logType);

        /// <summary>
        /// Logs debug information. Debug messages are reported, but are not persisted. Additionally, the log includes the calling stack of the location this method was called.
        /// </summary>
        /// <param name="message">A message explaining why the debug logging took place.</param>
        /// <param name="logType">Indicates the type of log this entry is to be considered.</param>
        /// <param name="messageType">The type of message, if the <paramref name="logType"/> is for a sending or receiving event/request.</param>
        void LogDebug(string message, LogTypes logType, Type messageType = null);
    }

    /// <summary>
    /// Defines the types of logs that may take place.
    /// </summary>
    public enum LogTypes
    {
        /// <summary>
        /// Indicates that the log operation is part of the initialization sequence for this service (including startup and configuration changes)
        /// </summary>
        Initialization,

        /// <summary>
        /// Indicates that the log operation specifically relates to the connection between Terminal and Configurator
        /// </summary>
        Connection,

        /// <summary>
        /// Indicates that the log operation specifically relates to sending a request from Terminal to Configurator
        /// </summary>
        SendingRequest,

        /// <summary>
        /// Indicates that the log operation specifically relates to receiving a reply from Configurator to Terminal
        /// </summary>
        ReceivingReply,

        /// <summary>
        /// Indicates that the log operation specifically relates to receiving a request from Configurator to Terminal
        /// </summary>
        ReceivingRequest,

        /// <summary>
        /// Indicates that the log operation specifically relates to sending an event from Terminal to Configurator
        /// </summary>
        SendingEvent,

        /// <summary>
        /// Indicates that the log operation specifically relates to receiving an event from Configurator to Terminal
        /// </summary>
        ReceivingEvent
    }
}
