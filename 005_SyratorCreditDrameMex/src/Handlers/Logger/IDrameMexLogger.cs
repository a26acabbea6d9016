namespace Syrator.Credit.DrameMex.Handlers.Logger
{
    using System;
    using Syrator.Payment.DrameMex.Requests;

    /// <summary>
    /// Interface IDrameMexLogger.
    /// </summary>
    public interface IDrameMexLogger
    {
        /// <summary>
        /// Logs the credit request.
        /// </summary>
        /// <param name="requestBase">The request base.</param>
        /// <param name="orderId">The order id.</param>
        void LogRequest(RequestBase requestBase, long orderId);

        /// <summary>
        /// Logs the debug.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="orderId">The order id.</param>
        void LogDebug(string message, long? orderId);

        /// <summary>
        /// Logs the information.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="orderId">The order id.</param>
        void LogInformation(string message, long? orderId = null);

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="orderId">The order id.</param>
        /// <param name="ex">The ex.</param>
        void LogWarning(string message, long? orderId, Exception ex = null);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="orderId">The order id.</param>
        /// <param name="ex">The ex.</param>
        void LogError(string message, long? orderId, Exception ex);

        /// <summary>
        /// Logs the response.
        /// </summary>
        /// <param name="creditResponse">The credit response.</param>
        /// <param name="orderId">The order id.</param>
        void LogResponse(System.Xml.Linq.XElement creditResponse, long orderId);
    }
}
