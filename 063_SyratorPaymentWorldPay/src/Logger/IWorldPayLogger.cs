/*
 * Defines the logging contract for the WorldPay processors: whole request and response objects,
 * raw response text, and leveled messages, each tagged with an optional order id.
 */
using System;

namespace Syrator.Payment.WorldPay.Logger
{
    public interface IWorldPayLogger
    {
        void LogRequest(ServiceRequestBase serviceRequestBase, long? orderId);
        void LogResponse(ResponseBase responseBase, long? orderId);
        void LogRawResponse(string response, string responseName, long? orderId);
        void LogDebug(string message, long? orderId);
        void LogInformation(string message, long? orderId);
        void LogWarning(string message, long? orderId, Exception ex = null);
        void LogError(string message, long? orderId, Exception ex);
    }
}
