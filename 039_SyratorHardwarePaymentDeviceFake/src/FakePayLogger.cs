/*
 * Wraps an ILogger and writes messages with a fixed prefix, adding the order ID in square brackets
 * where one is given and a trailing newline.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public class FakePayLogger : IFakePayLogger
    {
        private readonly ILogger _log;

        public FakePayLogger(ILogger logger)
        {
            _log = logger;
        }

        public void LogError(string orderIdForLogs, string message, Exception ex)
        {
            // With an empty order ID the tag still appears, as "[]".
            var orderIdString = $"[{orderIdForLogs}]";
            _log.LogError(ex, $"FreedomPay error {orderIdString}: {message}{Environment.NewLine}");
        }

        public void LogInformation(string message, string orderIdForLogs = "", Exception ex = null)
        {
            // The default empty order ID gives "[]" in the message.
            var orderIdString = $"[{orderIdForLogs}]";
            _log?.LogInformation($"FreedomPay {orderIdString} - {message}{Environment.NewLine}", ex);
        }

        public void LogError(string message)
        {
            _log.LogError($"FreedomPay error: {message}{Environment.NewLine}");
        }
    }
}
