/*
 * Wraps an ILogger for either the WorldPay credit or gift processor. Every message gets a prefix
 * that names the processor and the order id. Request and response objects are turned into indented
 * JSON through a MaskResolver contract resolver keyed on MaskAttribute, then passed to
 * LogInformation. Serialization failures go to LogError instead of being rethrown. When the
 * wrapped logger is null, the leveled methods write nothing, because each call goes through the
 * null-conditional operator.
 */
using Syrator.Credit.Core.Attributes;
using Syrator.Credit.Core.Serializers.Newtonsoft;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;

namespace Syrator.Payment.WorldPay.Logger
{
public class WorldPayLogger : IWorldPayLogger
{
    private ILogger _logger;
    private readonly string _prefix;
    private JsonSerializerSettings _jsonSerializerSettings;

    /// <summary>
    ///     default constructor
    /// </summary>
    public WorldPayLogger(ILogger logger, bool isCredit)
    {
        _logger = logger;
        // The prefix is fixed at construction: isCredit true gives "WorldPay Credit Processor" and
        // false gives "WorldPay Gift Processor".
        _prefix = $"WorldPay {(isCredit ? "Credit" : "Gift")} Processor";
        // Built once and reused for every serialization, so all logged payloads share the same
        // resolver and formatting.
        _jsonSerializerSettings = CreateJSONSerializerSettings();
    }

    /// <summary>
    ///     logs the request
    /// </summary>
    public void LogRequest(ServiceRequestBase serviceRequestBase, long? orderId)
    {
        try
        {
            var message = JsonConvert.SerializeObject(serviceRequestBase, _jsonSerializerSettings);
            // The runtime type name heads the message, so a derived request shows its own class
            // name rather than ServiceRequestBase.
            message = $"{serviceRequestBase.GetType().Name} Request\n{message}";
            LogInformation(message, orderId);
        }
        catch (Exception ex)
        {
            // Serialization exceptions are caught here and reported with the request's type name,
            // so the caller's flow continues.
            LogError("Failed to LogRequest in WorldPayLogger.LogRequest for" +
                     $"request: {serviceRequestBase.GetType()}", orderId, ex);
        }
    }

    /// <summary>
    ///     logs response
    /// </summary>
    public void LogResponse(ResponseBase responseBase, long? orderId)
    {
        try
        {
            var message = JsonConvert.SerializeObject(responseBase, _jsonSerializerSettings);
            message = $"{responseBase.GetType().Name} Response\n{message}";
            LogInformation(message, orderId);
        }
        catch (Exception ex)
        {
            // The error names the response's runtime type. The follow-up LogRawResponse call then
            // writes only that type name and a fixed notice, not the payload.
            LogError("Failed to LogRequest in WorldPayLogger.LogRequest for" +
                     $"request: {responseBase.GetType()}", orderId, ex);
            // When serialization fails, only the response name is logged, since the unmasked
            // payload may hold sensitive fields.
            LogRawResponse("Response payload not logged: serialization failed.", responseBase.GetType().Name, orderId);
        }
    }

    /// <summary>
    ///     logs raw response payload
    /// </summary>
    public void LogRawResponse(string response, string responseName, long? orderId)
    {
        try
        {
            var message = $"{responseName}\n{response}";
            LogInformation(message, orderId);
        }
        catch (Exception ex)
        {
            LogError("Failed to LogRequest in WorldPayLogger.LogRequest for" +
                     $"request: {response.GetType()}", orderId, ex);
        }
    }

    /// <summary>
    ///     Log Debug Messages
    /// </summary>
    public void LogDebug(string message, long? orderId)
    {
        // A null orderId prints as nothing, e.g. "WorldPay Gift Processor Debug - :" followed by a
        // newline and the message.
        message = $"{_prefix} Debug - {orderId}:\n" + message;
        _logger?.LogDebug(message);
    }

    /// <summary>
    ///     Log Information Messages
    /// </summary>
    public void LogInformation(string message, long? orderId)
    {
        message = $"{_prefix} - {orderId}:\n" + message;

        _logger?.LogInformation(message);
    }

    /// <summary>
    ///     Log Warnings
    /// </summary>
    public void LogWarning(string message, long? orderId, Exception ex = null)
    {
        message = $"{_prefix} - {orderId}:\n" + message;
        _logger?.LogWarning(ex, message);
    }

    /// <summary>
    ///     Log Errors
    /// </summary>
    public void LogError(string message, long? orderId, Exception ex)
    {
        // Unlike the other levels, there is no colon after the order id, the text is labelled
        // "Message:" and a trailing newline is added.
        message = $"{_prefix} - {orderId}\n" + $"Message: {message}\n";

        _logger?.LogError(ex, message);
    }

    /// <summary>
    ///     Creates serializer settings that mask sensitive fields.
    /// </summary>
    private JsonSerializerSettings CreateJSONSerializerSettings()
    {
        // Indented formatting makes each payload span several lines under the header line that
        // LogRequest or LogResponse builds.
        return new JsonSerializerSettings()
        {
            ContractResolver = new MaskResolver<MaskAttribute>(),
            Formatting = Formatting.Indented,
        };
    }
}
}
