/*
 * Logs gateway traffic at Information level and failures at Error level through one ILogger.
 * Requests and responses are serialized to indented JSON with a shared settings object whose
 * MaskResolver masks members marked with MaskAttribute. Every message starts with a fixed prefix
 * and the order id.
 */
using System;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Syrator.Credit.Core.Attributes;
using Syrator.Credit.Core.Serializers.Newtonsoft;
using Syrator.Credit.Hypercom.HypercomWebService;
using Syrator.Credit.Hypercom.Requests;

namespace Syrator.Credit.Hypercom.Logger
{
    /// <summary>
    /// Writes requests and responses as indented JSON, with the members marked by MaskAttribute
    /// masked, prefixed with the order id.
    /// </summary>
    public class HypercomLogger : IHypercomLogger
    {
        private const string Prefix = "Hypercom Credit Processor";
        private readonly ILogger _logger;
        /// <summary>
        /// One settings instance serves every call, so the resolver and its cached contracts are
        /// built once.
        /// </summary>
        private readonly JsonSerializerSettings _settings = new JsonSerializerSettings { ContractResolver = new MaskResolver<MaskAttribute>(), Formatting = Formatting.Indented };

        public HypercomLogger(ILogger logger)
        {
            _logger = logger;
        }

        public void LogRequest(BaseRequest request, string requestName, long? orderId)
        {
            // With no logger the null-conditional skips the call and nothing is serialized; a null
            // orderId prints as empty text after the dash.
            _logger?.LogInformation($"{Prefix} - {orderId}\n{requestName} Request\n{JsonConvert.SerializeObject(request, _settings)}");
        }

        public void LogResponse(Response response, string requestName, long? orderId)
        {
            _logger?.LogInformation($"{Prefix} - {orderId}\n{requestName} Response\n{JsonConvert.SerializeObject(response, _settings)}");
        }

        public void LogError(string message, long? orderId, Exception ex)
        {
            _logger?.LogError(ex, $"{Prefix} - {orderId}\nMessage: {message}");
        }
    }
}
