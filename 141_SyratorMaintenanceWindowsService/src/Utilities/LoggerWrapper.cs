/*
 * Wraps a standard Logger<T> to add "distinct" logging: each call carries an integer id, and a
 * message is written only when it differs from the last message logged under that id. Debug,
 * information, warning and error calls all pass through one shared check, which also records the
 * message. ResetLog clears an id so that its next message is logged even if it repeats.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using Syrator.Maintenance.WindowsService.Interfaces;

namespace Syrator.Maintenance.WindowsService.Utilities
{
    internal class LoggerWrapper<T> : Logger<T>, ILoggerWrapper<T>
    {
        /// <summary>
        /// Keeps only the last message per id, so alternating messages A, B, A are all logged.
        /// </summary>
        private readonly Dictionary<int, string> _lastLogByLoggingId;

        public LoggerWrapper(ILoggerFactory factory)
            : base(factory)
        {
            // IsDistinctLogMessage records the last logged message per logId in this dictionary.
            _lastLogByLoggingId = new Dictionary<int, string>();
        }

        /// <summary>
        /// Checks if this is a distinct log message by loggingId to avoid log spam
        /// </summary>
        private bool IsDistinctLogMessage(int logId, string message)
        {
            // Blank or whitespace-only messages are never logged, and they do not replace the
            // cached message.
            if (string.IsNullOrWhiteSpace(message))
            {
                return false;
            }

            if (_lastLogByLoggingId.TryGetValue(logId, out var cachedMessage))
            {
                // If lengths are different, it means it is a different message
                if (message.Length != cachedMessage.Length)
                {
                    _lastLogByLoggingId[logId] = message;
                    return true;
                }

                // Avoid logging the same message if impending error
                if (string.Equals(message, cachedMessage, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            _lastLogByLoggingId[logId] = message;
            return true;
        }

        public void LogDiagnosticDistinct(int logId , string message)
        {
            if (!IsDistinctLogMessage(logId, message))
            {
                return;
            }

            this.LogDebug(message);
        }

        public void LogErrorDistinct( int logId, string message, Exception exception)
        {

            if (!IsDistinctLogMessage(logId, message))
            {
                return;
            }

            if (exception == null)
            {
                this.LogError(message);
                return;
            }

            this.LogError(exception, message);
        }

        public void LogInformationDistinct(int logId, string message)
        {
            if(!IsDistinctLogMessage(logId,message))
            {
                return;
            }

            this.LogInformation(message);
        }

        public void LogWarningDistinct( int logId, string message, Exception exception)
        {

            if (!IsDistinctLogMessage(logId, message))
            {
                return;
            }

            if (exception == null)
            {
                this.LogWarning(message);
                return;
            }

            this.LogWarning(exception, message);
        }

        public void ResetLog(int logId)
        {
            if (_lastLogByLoggingId.ContainsKey(logId))
            {
                // After removal, the next message for this id is logged even if it repeats the
                // earlier one.
                _lastLogByLoggingId.Remove(logId);
            }
        }
    }
}
