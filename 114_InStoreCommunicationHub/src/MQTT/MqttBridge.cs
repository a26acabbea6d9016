/*
 * Turns an MQTT round trip into an awaitable request. SendRequest registers a pending task under
 * the request id, subscribes to the response topic and publishes the request. The received-message
 * handler, which is attached to the client service at construction, finds that task from the
 * reply's topic and completes it with the payload. Every outcome returns bytes: a timeout, a
 * cancellation or an error is encoded as a serialized ApiResponse.
 */
using Microsoft.Extensions.Options;
using System.Buffers;
using System.Collections.Concurrent;
using System.Text.Json;
using InStore.CommunicationHub.Common.InstoreAPI;
using InStore.CommunicationHub.Models;
using MQTTnet;
using MqttBridgeRequest = InStore.CommunicationHub.Models.MqttBridgeRequest;

namespace InStore.CommunicationHub.MQTT;

public class MqttBridge : IMqttBridge
{
    private readonly ILogger<MqttBridge> _logger;
    private readonly MqttOptions _configuration;

    private readonly IMqttClientService _mqttClient;
    /// <summary>
    /// Static, so all MqttBridge instances share the pending requests; an entry lives only from
    /// registration until the finally block in SendRequest removes it.
    /// </summary>
    private static readonly ConcurrentDictionary<string, TaskCompletionSource<ArraySegment<byte>>> ClientResponses = new();

    private int BridgeTimeOut;


    public MqttBridge(IOptions<MqttOptions> configuration, IMqttClientService mqttClient,
        ILogger<MqttBridge> logger)
    {
        _configuration = configuration.Value;

        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _mqttClient = mqttClient ?? throw new ArgumentNullException(nameof(mqttClient));
        ConfigureBridge(_configuration);
    }

    private void ConfigureBridge(MqttOptions configuration)
    {
        BridgeTimeOut = configuration.BridgeTimeout;

        _mqttClient.OnMessageReceived += MqttObserver_OnMessageReceived;
    }

    private Task MqttObserver_OnMessageReceived(MqttApplicationMessageReceivedEventArgs arg)
    {
        // Only response topics are handled; other messages the client forwards are dropped without
        // logging.
        if (arg.ApplicationMessage.Topic.Contains("Api/Service/Response"))
            try
            {
                var requestId = GetRequestIdFromTopic(arg.ApplicationMessage.Topic);
                // The entry is missing once SendRequest has finished and removed it, or already
                // completed, so a late reply can only be logged.
                if (ClientResponses.TryGetValue(requestId, out var tcs) && !tcs.Task.IsCompleted)
                {
                    tcs.TrySetResult(arg.ApplicationMessage.Payload.ToArray());
                }
                else
                {
                    _logger.LogError($"The task for request {requestId} has been completed or canceled");
                }
            }
            catch (Exception ex)
            {
                // Topics with fewer than five segments end here and are logged rather than thrown
                // back to the client.
                _logger.LogError(ex, "Error receiving response {Topic}", arg.ApplicationMessage.Topic);
            }

        return Task.CompletedTask;
    }

    public async Task<ArraySegment<byte>> SendRequest(MqttBridgeRequest request, CancellationToken token)
    {
        var scope = _logger.BeginScope(new Dictionary<string, object> { { "CorrelationId", request.CorrelationId } });
        try
        {
            var requestId = request.RequestId;
            _logger.LogDebug("Start handling request:{requestId}", request);
            var tcs = new TaskCompletionSource<ArraySegment<byte>>();
            ClientResponses.TryAdd(requestId, tcs);

            // BridgeTimeout is in milliseconds, 60000 (one minute) by default; the linked token
            // fires on either this timeout or the caller's token.
            var timeoutToken = new CancellationTokenSource(BridgeTimeOut).Token; // Timeout mechanism
            var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(token, timeoutToken).Token;
            // Cancelling the pending task too ensures either token ends the wait; disposing the
            // registration on return detaches the callback.
            using var registration = linkedToken.Register(() => tcs.TrySetCanceled());
            ArraySegment<byte> byteArray;

            try
            {
                // Subscribing before publishing means a reply that arrives quickly is not missed.
                await _mqttClient.SubscribeToTopic(request.ResponseTopic!);
                await _mqttClient.PublishMessage(request.RequestTopic, request.Payload!,
                    token); // we use the original cancellation token. No need for timeout here

                byteArray = await tcs.Task.WaitAsync(linkedToken).ConfigureAwait(false);
            }
            catch (TaskCanceledException ex) when (timeoutToken.IsCancellationRequested)
            {
                // The filter on the timeout token separates a timeout, answered with
                // GatewayTimeout, from cancellation by the caller, which is answered below with
                // InternalServerError.
                _logger.LogError(ex.InnerException, "Timeout handling request {requestId}", requestId);
                string result = JsonSerializer.Serialize(new ApiResponse(requestId, StatusCode.GatewayTimeout, null));
                byteArray = (ArraySegment<byte>)System.Text.Encoding.UTF8.GetBytes(result);
            }
            catch (TaskCanceledException ex)
            {
                _logger.LogError(ex, "Request {requestId} has been canceled", requestId);
                string result = JsonSerializer.Serialize(new ApiResponse(requestId, StatusCode.InternalServerError, null));
                byteArray = (ArraySegment<byte>)System.Text.Encoding.UTF8.GetBytes(result);
            }
            catch (Exception ex)
            {
                // Any other failure, for example from subscribe or publish, faults the pending
                // task and is answered with InternalServerError.
                tcs.TrySetException(ex);
                _logger.LogError(ex, "Error handling request {requestId}", requestId);
                var result = JsonSerializer.Serialize(new ApiResponse(requestId, StatusCode.InternalServerError, null));
                byteArray = (ArraySegment<byte>)System.Text.Encoding.UTF8.GetBytes(result);
            }
            finally
            {
                // Runs on success, timeout and error alike, so the response subscription and the
                // map entry are always released.
                await _mqttClient.UnsubscribeToTopic(request.ResponseTopic!);
                ClientResponses.TryRemove(requestId, out _);
            }

            return byteArray;
        }
        finally
        {
            scope?.Dispose();
        }
    }

    /// <summary>
    /// Returns the fifth segment: Api/Service/Response/Settings/42 splits into Api, Service,
    /// Response, Settings and 42, which gives 42, the RequestId placed there by
    /// MqttBridgeRequest.ResponseTopic.
    /// </summary>
    private string GetRequestIdFromTopic(string topic)
    {
        var parts = topic.Split('/');
        if (parts.Length < 5) throw new ArgumentException("Invalid topic format");
        var correlationId = parts[4];
        return correlationId;
    }
}
