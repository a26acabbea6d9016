/*
 * Defines the logging calls for Vantiv requests, responses, raw response text and leveled
 * messages, each tagged with an optional order id; VantivLogger writes requests and responses as
 * indented JSON through a mask resolver.
 */
using System;

namespace Syrator.Payment.Vantiv.Vantiv610.Logger
{
    public interface IVantivLogger
    {
        void LogRequest(RequestBase requestBase, long? orderId = null);
        void LogResponse(ResponseBase responseBase, long? orderId);
        void LogRawResponse(string response, string responseName, long? orderId = null);
        void LogDebug(string message, long? orderId);
        void LogInformation(string message, long? orderId);
        void LogWarning(string message, long? orderId, Exception ex = null);
        void LogError(string message, long? orderId, Exception ex);
    }
}
