using System;
using Syrator.Credit.Core.Attributes;
using Syrator.Credit.Core.Serializers.Newtonsoft;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace Syrator.Payment.Vantiv.Vantiv610.Logger
{
    /// <summary>
    /// Responsible for logging requests and responses. 
    /// </summary>
    public class VantivLogger : IVantivLogger
    {
        private ILogger _logger;
        private readonly string _prefix;
        private JsonSerializerSettings _jsonSerializerSettings;

        public VantivLogger(ILogger logger, bool isCredit)
        {
            _logger = logger;
            // For example, "Vantiv Credit Processor" or "Vantiv Gift Processor". This prefix heads
            // every log entry.
            _prefix = "Vantiv " + (isCredit ? "Credit" : "Gift") + " Processor";
            _jsonSerializerSettings = CreateJSONSerializerSettings();
        }

        /// <summary>
        /// Logs a request
        /// </summary>
        /// <param name="requestBase">Request to be logged</param>
        public void LogRequest(RequestBase requestBase, long? orderId)
        {
            try
            {
                // The serializer settings apply MaskResolver, so members marked with MaskAttribute
                // are masked in the JSON.
                string log = JsonConvert.SerializeObject(requestBase, _jsonSerializerSettings);
                log = requestBase.GetType().Name + " Request\n" + log;
                LogInformation(log, orderId);
            }
            catch (Exception exception)
            {
                // A serialization failure is logged as an error and not rethrown, so logging never
                // interrupts the request.
                LogError("Failed to LogRequest in VantivLogger.LogRequest for" +
                    $"request: {requestBase.GetType()}",
                    orderId,
                    exception);
            }
        }

        /// <summary>
        /// Logs a response
        /// </summary>
        /// <param name="responseBase">Response to be logged</param>
        public void LogResponse(ResponseBase responseBase, long? orderId)
        {
            // Unlike LogRequest, a serialization failure here propagates to the caller.
            string log = JsonConvert.SerializeObject(responseBase, _jsonSerializerSettings);
            log = responseBase.GetType().Name + " Response\n" + log;
            LogInformation(log, orderId);
        }

        /// <summary>
        /// Logs a raw response when there is a parsing error.
        /// </summary>
        /// <param name="response">Response in string format to be logged.</param>
        /// <param name="responseName">The name of the response.</param>
        public void LogRawResponse(string response, string responseName, long? orderId)
        {
            // The raw string is logged as-is, with no masking, because it does not pass through
            // the masking serializer.
            string log = responseName + "\n" + response;
            LogInformation(log, orderId);
        }

        /// <summary>
        /// Log a message at the Debug log level.
        /// </summary>
        /// <param name="message">Message that needs to be logged.</param>
        public void LogDebug(string message, long? orderId)
        {
            string log = $"{_prefix} Debug - {orderId}:\n" + message;
            // A null logger makes every log method a no-op.
            _logger?.LogDebug(log);
        }

        /// <summary>
        /// Log a message at the Info log level.
        /// </summary>
        /// <param name="message">Message that needs to be logged.</param>
        public void LogInformation(string message, long? orderId)
        {
            string log = $"{_prefix} - {orderId}:\n" + message;
            _logger?.LogInformation(log);
        }

        /// <summary>
        /// Log a message at the Warning log level. If an exception is being logged, it is passed to the logger.
        /// </summary>
        /// <param name="message">Message that needs to be logged.</param>
        /// <param name="ex">Exception that needs to be logged.</param>
        public void LogWarning(string message, long? orderId, Exception ex = null)
        {
            string log = $"{_prefix} - {orderId}:\n" + message;
            _logger?.LogWarning(ex, log);
        }

        /// <summary>
        /// Log a message at the Error log level. If an exception is being logged, it is passed to the logger.
        /// </summary>
        /// <param name="message">Message that needs to be logged.</param>
        /// <param name="ex">Exception that needs to be logged.</param>
        public void LogError(string message, long? orderId, Exception ex)
        {
            // The message is placed on its own line after a "Message:" label. The exception goes
            // to the logger separately.
            string log = $"{_prefix} - {orderId}\n" + "Message: " + message + "\n";
            _logger?.LogError(ex, log);
        }

        private JsonSerializerSettings CreateJSONSerializerSettings()
        {
            // Indented output makes each logged field its own line.
            return new JsonSerializerSettings()
            {
                ContractResolver = new MaskResolver<MaskAttribute>(),
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
        }
    }
}
