/*
 * Formats Mercury request and response XML as indented JSON and writes it, along with all other
 * messages, to an injected ILogger. Each entry is headed by a prefix naming the credit or gift
 * processor and by the order id. LogRequest and LogResponse parse the XML, prepend the request
 * name and pass the text to LogInformation. The other methods only build the header line and
 * forward to the matching ILogger level.
 */
using Syrator.Credit.Core.Serializers.Newtonsoft;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Xml.Linq;

namespace Syrator.Payment.Mercury.Logger
{
    public class MercuryLogger : IMercuryLogger
    {
        private readonly ILogger _logger;
        private readonly string _prefix;
        private readonly JsonConverter _maskJsonConverter;

        public MercuryLogger
        (
            ILogger logger,
            bool isCredit
        )
        {
            _logger = logger;
            // Gives "Mercury Gift Processor" when isCredit is false; a null orderId prints as
            // nothing after the dash.
            _prefix = $"Mercury {(isCredit ? "Credit" : "Gift")} Processor";
            _maskJsonConverter = new XMLMaskJSONConverter(typeof(XElement));
        }

        public void LogRequest(string transaction, string requestName, long? orderId)
        {
            try
            {
                // Requests are serialized with the XMLMaskJSONConverter built in the constructor;
                // a parse or serialization failure is logged as an error instead of being thrown.
                string tran = JsonConvert.SerializeObject(XElement.Parse(transaction), Formatting.Indented, _maskJsonConverter);
                tran = requestName + " Request:\n" + tran;
                LogInformation(tran, orderId);
            }
            catch (Exception ex)
            {
                LogError("Failed to LogRequest in MercuryLogger.LogRequest for request: " + requestName, orderId, ex);
            } 
        }
        public void LogResponse(string response, string requestName, long? orderId)
        {
            try
            {
               // Unlike LogRequest, responses are serialized without the converter.
               string reply = JsonConvert.SerializeObject(XElement.Parse(response), Formatting.Indented);                
               reply = requestName + " Response\n" + reply;
               LogInformation(reply, orderId);
            }
            catch (Exception ex)
            {
                LogError("Failed to LogResponse in MercuryLogger.LogResponse for response: " + requestName, orderId, ex);
            }           
        }
        public void LogDebug(string message, long? orderId)
        {
            string info = $"{_prefix} Debug - {orderId}:\n" + message;
            // With a null logger every message is silently dropped.
            _logger?.LogDebug(info);
        }
        public void LogInformation(string message, long? orderId)
        {
            string info = $"{_prefix} - {orderId}:\n" + message;
            _logger?.LogInformation(info);
        }
        public void LogWarning(string message, long? orderId, Exception ex = null)
        {
            string info = $"{_prefix} - {orderId}:\n" + message;
            _logger?.LogWarning(ex, info);
        }
        public void LogError(string message, long? orderId, Exception ex = null)
        {
            string info = $"{_prefix} - {orderId}\n" + "Message: " + message + "\n";
            _logger?.LogError(ex, info);
        }
    }
}
