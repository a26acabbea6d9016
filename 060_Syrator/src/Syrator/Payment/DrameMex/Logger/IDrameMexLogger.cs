namespace Syrator.Payment.DrameMex.Logger
{
    using System;
    using Syrator.Payment.DrameMex.Requests;

    /// <summary>
    /// Logs the DrameMex processors' requests and responses (card data masked) and their messages,
    /// with the order they belong to.
    /// </summary>
    public interface IDrameMexLogger
    {
        void LogRequest(RequestBase requestBase, long orderId);

        void LogDebug(string message, long? orderId);

        void LogInformation(string message, long? orderId = null);

        void LogWarning(string message, long? orderId, Exception ex = null);

        void LogError(string message, long? orderId, Exception ex);

        void LogResponse(System.Xml.Linq.XElement creditResponse, long orderId);
    }
}
