/*
 * Adapts IPaytronixLogger's order-aware calls to a Microsoft.Extensions.Logging ILogger, with one
 * method per level. All of them build their text through Format.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Pos.Loyalty.Paytronix.Logger
{
    /// <summary>
    /// Writes the handlers' entries to the provider's logger, each prefixed with the order id and
    /// the order id without its location part.
    /// </summary>
    public class PaytronixLogger : IPaytronixLogger
    {
        private readonly ILogger _logger;

        public PaytronixLogger(ILogger logger)
        {
            _logger = logger;
        }

        public void LogError(string orderIdString, string orderIdNoLocation, string message, Exception ex = null)
        {
            // The formatter returns the prepared string unchanged, so the exception travels only
            // as the separate exception argument. The event id is always 0.
            _logger.Log(LogLevel.Error, 0, Format(orderIdString, orderIdNoLocation, message), ex, (state, e) => state);
        }

        public void LogWarning(string orderIdString, string orderIdNoLocation, string message, Exception ex = null)
        {
            _logger.Log(LogLevel.Warning, 0, Format(orderIdString, orderIdNoLocation, message), ex, (state, e) => state);
        }

        public void LogInformation(string orderIdString, string orderIdNoLocation, string message)
        {
            // Information entries never carry an exception.
            _logger.Log(LogLevel.Information, 0, Format(orderIdString, orderIdNoLocation, message), null, (state, e) => state);
        }

        public void LogDebug(string orderIdString, string orderIdNoLocation, string message, Exception ex = null)
        {
            _logger.Log(LogLevel.Debug, 0, Format(orderIdString, orderIdNoLocation, message), ex, (state, e) => state);
        }

        /// <summary>
        /// For example, "A-1", "1" and "paid" give "Order A-1 (1): paid".
        /// </summary>
        private static string Format(string orderIdString, string orderIdNoLocation, string message)
        {
            return $"Order {orderIdString} ({orderIdNoLocation}): {message}";
        }
    }
}
