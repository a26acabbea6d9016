using System;
using Microsoft.Extensions.Logging;
using Polly;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Writes Freedom Pay messages and errors to the log.
    /// </summary>
    public class FreedomPayLogger : IFreedomPayLogger
    {
        /// <summary>
        /// Only LogInformation guards this with a null check; both LogError overloads call it
        /// directly.
        /// </summary>
        private readonly ILogger _log;
        private readonly Pos.Groups.GroupSettings _groupSetting = new Pos.Groups.GroupSettings { EncodeOrderIds = true };

        /// <summary>
        /// Instantiates an instance of <see cref="FreedomPayLogger" /> for the Freedom Pay network client.
        /// </summary>
        /// <param name="logger">Supplied to capture error messages that may occur when communicating with Freedom Pay.</param>
        public FreedomPayLogger(ILogger logger)
        {
            _log = logger;
        }

        /// <summary>
        /// Returns an empty prefix for any order id that does not parse as a long, including "" and
        /// null, so log lines still go out without it.
        /// </summary>
        private string GetOrderIdLogPrefix(string orderIdString)
        {
            if (!long.TryParse(orderIdString, out var orderId))
            {
                return string.Empty;
            }

            // Pairs the raw id with its encoded form, since the group setting asks for encoded
            // order ids.
            return $"[{orderIdString}=={Pos.Ordering.OrderIdHelper.ToString(orderId, _groupSetting)}]";
        }

        public void LogError(string orderId, string message, Exception ex)
        {
            var logPrefix = GetOrderIdLogPrefix(orderId);
            _log.LogError(ex, $"FreedomPay error {logPrefix}: {message}{Environment.NewLine}");
        }

        public void LogInformation(string message, string orderId = "", Exception ex = null)
        {
            var logPrefix = GetOrderIdLogPrefix(orderId);
            _log?.LogInformation(ex, $"FreedomPay {logPrefix} - {message}{Environment.NewLine}");
        }

        public void LogError(string message)
        {
            _log.LogError($"FreedomPay error: {message}{Environment.NewLine}");
        }
    } // end class
}
