/*
 * Logging contract for gateway calls: requests and responses with their request name, and errors
 * with their exception, each tagged with an optional order id.
 */
using System;
using Syrator.Credit.Hypercom.HypercomWebService;
using Syrator.Credit.Hypercom.Requests;

namespace Syrator.Credit.Hypercom.Logger
{
    public interface IHypercomLogger
    {
        void LogRequest(BaseRequest request, string requestName, long? orderId);

        void LogResponse(Response response, string requestName, long? orderId);

        void LogError(string message, long? orderId, Exception ex);
    }
}
