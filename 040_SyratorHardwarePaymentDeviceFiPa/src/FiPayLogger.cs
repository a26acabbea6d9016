/*
 * Writes FiPay-tagged log lines. Each order-scoped message gets a prefix holding the raw order id
 * and its encoded form.
 */
using Microsoft.Extensions.Logging;
using Pos.Groups;
using Pos.Ordering;
using System;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public class FiPayLogger : IFiPayLogger
    {
        private readonly GroupSettings _groupSetting;
        private readonly ILogger _log;

        public FiPayLogger(ILogger logger)
        {
            _log = logger;
            // Encoding is forced on, so the prefix shows the encoded id next to the raw one.
            _groupSetting = new GroupSettings { EncodeOrderIds = true };

        }

        private string GetOrderIdLogPrefix(string orderIdString)
        {
            // Ids that do not parse as a long, including null or empty ones, give no prefix; for
            // example, "abc" logs as "FiPay  - message".
            var canParsOrderId = long.TryParse(orderIdString, out long orderId);
            if (!canParsOrderId)
            {
                return string.Empty;
            }
            return "[" + orderIdString + "==" + OrderIdHelper.ToString(orderId, _groupSetting) + "]";
        }

        public void LogError(string orderId, string message, Exception ex)
        {
            var orderIdForLogs = GetOrderIdLogPrefix(orderId);
            _log.LogError(ex, "FiPay error " + orderIdForLogs + ": " + message + Environment.NewLine);
        }

        public void LogInformation(string orderId, string message, Exception ex = null)
        {
            var orderIdForLogs = GetOrderIdLogPrefix(orderId);

            // The null-conditional call turns information logging into a no-op when no logger was
            // supplied.
            _log?.LogInformation(ex, "FiPay " + orderIdForLogs + " - " + message + Environment.NewLine);
        }

        public void LogInformation(string message)
        {
            _log?.LogInformation("FiPay - " + message + Environment.NewLine);
        }
    }
}
