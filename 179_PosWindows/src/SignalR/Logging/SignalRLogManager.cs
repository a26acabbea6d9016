/*
 * Collapses runs of identical debug messages. The first occurrence is logged at once and held as
 * the last item, and repeats only raise its count. The count is logged when a different debug
 * message or a critical entry ends the run. All access to the held item goes through _lock, and
 * FlushLocked assumes the caller already holds it.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Pos.Windows.SignalR.Logging
{
    /// <summary>
    /// Writes the SignalR log of the terminal to the application log. Critical entries are
    /// written at once with the calling stack; a debug message that repeats the previous one is
    /// counted and written once, with its count, when another message arrives.
    /// </summary>
    public class SignalRLogManager : ISignalRLogManager
    {
        private readonly ILogger _logger;
        private readonly object _lock = new object();
        private SignalRLogItem _lastItem;

        /// <summary>
        /// Every entry is discarded by NullLogger here, while repeat counting still runs.
        /// </summary>
        public SignalRLogManager()
            : this(NullLogger<SignalRLogManager>.Instance)
        {
        }

        public SignalRLogManager(ILogger<SignalRLogManager> logger)
        {
            _logger = logger;
        }

        public void Initialize()
        {
            _logger.LogDebug("[{LogType}] SignalR logging initialized", LogTypes.Initialization);
        }

        public void LogCritical(Exception exception, string message, LogTypes logType)
        {
            Flush();
            // The pending repeat count is flushed first, so it is written before the critical
            // entry.
            _logger.LogCritical(exception, "[{LogType}] {Message}{NewLine}{Stack}", logType, message, Environment.NewLine, Environment.StackTrace);
        }

        public void LogCritical(string message, LogTypes logType)
        {
            LogCritical(null, message, logType);
        }

        public void LogDebug(string message, LogTypes logType, Type messageType = null)
        {
            lock (_lock)
            {
                // Messages match only on identical text, log type and message type name; a null
                // messageType matches only another null.
                if (_lastItem != null && _lastItem.Message == message && _lastItem.LogType == logType && _lastItem.MessageTypeName == messageType?.Name)
                {
                    // For example, three identical debug calls log the message once and leave
                    // Count at 3 until the run ends.
                    _lastItem.Count++;
                    return;
                }

                FlushLocked();
                _lastItem = new SignalRLogItem { InitialLogTime = DateTime.Now, Message = message, LogType = logType, MessageTypeName = messageType?.Name, Count = 1 };
                _logger.LogDebug("[{LogType}] {Message} {MessageType}", logType, message, messageType?.Name);
            }
        }

        private void Flush()
        {
            lock (_lock)
            {
                FlushLocked();
            }
        }

        private void FlushLocked()
        {
            // A count of 1 means the message was logged once with no repeats, so nothing extra is
            // written.
            if (_lastItem != null && _lastItem.Count > 1)
            {
                _logger.LogDebug("[{LogType}] {Message} {MessageType} repeated {Count} times since {Time}", _lastItem.LogType, _lastItem.Message, _lastItem.MessageTypeName, _lastItem.Count, _lastItem.InitialLogTime);
            }

            _lastItem = null;
        }
    }
}
