/*
 * Writes kitchen-manager messages to an ILogger, tagging each one with an order-id prefix when the
 * given id string parses as a long. Log maps the requested level onto one of four private writers.
 * The prefix shows the raw id next to the form OrderIdHelper produces with EncodeOrderIds switched
 * on. A null logger is accepted, and every call then writes nothing.
 */
using Microsoft.Extensions.Logging;
using Pos.Groups;
using Pos.Ordering;
using System;

namespace Syrator.Hardware.Kitchen.External.Logger
{
    public class ExternalKitchenMangerLogger : IExternalKitchenManagerLogger
    {
        private readonly ILogger _logger;
        private readonly GroupSettings _groupSettings;

        public ExternalKitchenMangerLogger(ILogger logger)
        {
            _logger = logger;
            // Built once and reused, so every prefix is formatted with encoding switched on.
            _groupSettings = new GroupSettings
            {
                EncodeOrderIds = true
            };
        }

        public void Log(string orderIdString, string message, LogLevel logLevel, Exception ex = null)
        {
            string prefixOrderId = GetOrderIdPrefix(orderIdString);

            switch (logLevel)
            {
                case LogLevel.Error:
                    LogError(prefixOrderId, message, ex);
                    break;
                case LogLevel.Warning:
                    LogWarning(prefixOrderId, message);
                    break;
                case LogLevel.Information:
                    LogInformation(prefixOrderId, message);
                    break;
                // Any level other than these three, including Trace and Critical, lands here and
                // is written at Debug with the exception attached.
                default:
                    LogDebug(prefixOrderId, message, ex);
                    break;
            }
        }

        private string GetOrderIdPrefix(string orderIdString)
        {
            // Null, empty or non-numeric text fails TryParse; for example "abc" gives an empty
            // prefix, so the line reads "ExternalKitchenManager  - message" with two spaces.
            var isValidOrderId = long.TryParse(orderIdString, out var orderId);

            return isValidOrderId ? $"[{orderIdString}=={OrderIdHelper.ToString(orderId, _groupSettings)}]" : string.Empty;
        }

        private void LogError(string prefixOrderId, string message, Exception ex)
        {
            _logger?.LogError(ex, $"ExternalKitchenManager Error {prefixOrderId}: {message}{Environment.NewLine}");
        }

        private void LogWarning(string prefixOrderId, string message)
        {
            _logger?.LogWarning($"ExternalKitchenManager Warning {prefixOrderId} - {message}{Environment.NewLine}");
        }

        private void LogInformation(string prefixOrderId, string message)
        {
            _logger?.LogInformation($"ExternalKitchenManager {prefixOrderId} - {message}{Environment.NewLine}");
        }

        private void LogDebug(string prefixOrderId, string message, Exception ex = null)
        {
            _logger?.LogDebug(ex, $"ExternalKitchenManager {prefixOrderId} - {message}{Environment.NewLine}");
        }
    }
}
