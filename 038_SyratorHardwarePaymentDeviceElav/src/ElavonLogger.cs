/*
 * Writes Elavon diagnostics to an ILogger whose category is ElavonNetworkClient. Each message is
 * prefixed with the order id in raw and OrderIdHelper form when the id parses as a number.
 */
using System;

using Microsoft.Extensions.Logging;
using Pos.Groups;
using Pos.Ordering;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    internal class ElavonLogger : IElavonLogger
    {
        private readonly GroupSettings _groupSetting;
        private readonly ILogger _log;

        public ElavonLogger(ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.CreateLogger<ElavonNetworkClient>();
            // OrderIdHelper receives these settings, with EncodeOrderIds enabled, for the part
            // after "==".
            _groupSetting = new GroupSettings { EncodeOrderIds = true };
        }

        private string GetOrderIdLogPrefix(string orderIdString)
        {
            long orderIdNumber;
            // A null or non-numeric id gives an empty prefix. "123" becomes "[123==" plus the
            // OrderIdHelper output plus "]", while "abc" adds nothing.
            if (!long.TryParse(orderIdString, out orderIdNumber))
            {
                return string.Empty;
            }

            return "[" + orderIdString + "==" + OrderIdHelper.ToString(orderIdNumber, _groupSetting) + "]";
        }

        public void LogError(string orderId, string message, Exception ex)
        {
            var orderIdForLogging = GetOrderIdLogPrefix(orderId);
            _log.LogError(ex, $"Elavon error {orderIdForLogging}: {message}{Environment.NewLine}");
        }

        public void LogInformation(string orderId, string message, Exception ex = null)
        {
            var orderIdForLogging = GetOrderIdLogPrefix(orderId);
            // Unlike LogError, this call tolerates a null logger through the null-conditional
            // operator.
            _log?.LogInformation($"Elavon {orderIdForLogging} - {message}{Environment.NewLine}", ex);
        }
    }
}
