/*
 * Logging contract for Mercury transactions, tagging each request, response or message with an
 * optional order id.
 */
using System;

namespace Syrator.Payment.Mercury.Logger
{
    public interface IMercuryLogger
    {
        void LogRequest(string transaction, string requestName, long? orderId);
        void LogResponse(string response, string requestName, long? orderId);
        void LogDebug(string message, long? orderId);
        void LogInformation(string message, long? orderId);
        /// <summary>
        /// Warnings and errors may also carry an exception.
        /// </summary>
        void LogWarning(string message, long? orderId, Exception ex = null);
        void LogError(string message, long? orderId, Exception ex = null);
    }
}
