/*
 * Connects the register to a local MQTT broker through a managed client and turns request messages
 * into dispatched API calls with published replies. The constructor wires three event handlers,
 * and StartAsync and StopAsync, which the monitoring service calls, start and stop the client. On
 * each connection the client subscribes to every topic under the request prefix. MessageReceived
 * reads the request and correlation ids from the payload, parses the resource and action from the
 * topic, awaits the dispatcher, and publishes its response or an InternalError response. Replies
 * go to a topic built from the resource and the request id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using InStore.CommunicationHub.Common.InstoreAPI;
using Microsoft.Extensions.Logging;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Protocol;
using Pos.Register.InStoreApi.RequestHandlers;

namespace Pos.Register.InStoreApi.Services
{
    public class MqttClientService : IMqttClientService
    {
        private readonly IApiRequestDispatcher _apiRequestDispatcher;
        private readonly IManagedMqttClient _mqttClient;
        private readonly ManagedMqttClientOptions _mqttClientOptions;
        private readonly ILogger<MqttClientService> _logger;

        public MqttClientService(IApiRequestDispatcher apiRequestDispatcher,
                                 ILogger<MqttClientService> logger)
        {
            _logger = logger;
            _apiRequestDispatcher = apiRequestDispatcher ?? throw new ArgumentNullException(nameof(apiRequestDispatcher)); ;
            _mqttClient = new MqttFactory().CreateManagedMqttClient();

            // The client reconnects automatically every 5 seconds after a lost connection. A clean
            // session means the broker keeps no subscriptions between connections.
            _mqttClientOptions = new ManagedMqttClientOptionsBuilder()
                .WithAutoReconnectDelay(TimeSpan.FromSeconds(5))
                .WithClientOptions(new MqttClientOptionsBuilder()
                    .WithClientId(Constants.MqttClientId)
                    .WithTcpServer(Constants.MqttServer, Constants.MqttPort)
                    .WithCleanSession(true)
                    .Build())
                .Build();

            _mqttClient.ConnectedAsync += ConnectedAsync;
            _mqttClient.DisconnectedAsync += DisconnectedAsync;
            _mqttClient.ApplicationMessageReceivedAsync += MessageReceived;
        }

        private async Task ConnectedAsync(MqttClientConnectedEventArgs args)
        {
            _logger.LogInformation("{Constants.MqttClientId} connected to MQTT broker at {Constants.MqttServer}:{Constants.MqttPort}.", Constants.MqttClientId, Constants.MqttServer, Constants.MqttPort);
            // Subscribing on every connect restores the request subscription after each automatic
            // reconnect, which the clean session requires.
            await SubscribeToTopicAsync(Constants.ApiRequestTopic);
        }

        private async Task DisconnectedAsync(MqttClientDisconnectedEventArgs args)
        {
            _logger.LogInformation("{Constants.MqttClientId} disconnected from MQTT broker at {Constants.MqttServer}:{Constants.MqttPort}. Reason: {args.ReasonString}", Constants.MqttClientId, Constants.MqttServer, Constants.MqttPort, args.ReasonString);
            // Unsubscribing on disconnect mirrors the subscribe in ConnectedAsync.
            await UnsubscribeToTopicAsync(Constants.ApiRequestTopic);
        }

        private (string RequestId, string CorrelationId) FetchRequestIdAndCorrelationId(string jsonPayload)
        {
            // Ids that are missing stay empty strings, and those flow into the log scopes and the
            // fallback response.
            string requestId = string.Empty;
            string correlationId = string.Empty;
            var bytePayload = Encoding.UTF8.GetBytes(jsonPayload);
            var jsonReader = new Utf8JsonReader(bytePayload);

            // Every token is scanned at any depth, so a matching property inside a nested object
            // also counts, and a later occurrence overwrites an earlier one.
            while (jsonReader.Read())
            {
                // ValueTextEquals compares the property name exactly, so CorrelationId and
                // RequestId must match case.
                if (jsonReader.TokenType == JsonTokenType.PropertyName && jsonReader.ValueTextEquals(Constants.ApiRequestCorrelationId))
                {
                    // This moves to the value. GetString accepts only a JSON string or null and
                    // throws for numbers or objects.
                    jsonReader.Read();
                    correlationId = jsonReader.GetString();
                }

                if (jsonReader.TokenType == JsonTokenType.PropertyName && jsonReader.ValueTextEquals(Constants.ApiRequestId))
                {
                    jsonReader.Read();
                    requestId = jsonReader.GetString();
                }
            }

            if (string.IsNullOrEmpty(correlationId) || string.IsNullOrEmpty(requestId))
            {
                _logger.LogDebug("Could not find ApiRequestCorrelationId or RequestId in request");
            }

            return (requestId, correlationId);
        }

        private async Task MessageReceived(MqttApplicationMessageReceivedEventArgs args)
        {
            // A new Guid per message lets all log lines of one request be grouped, even when the
            // payload carries no ids.
            var registerCorrelationId = Guid.NewGuid();
            var registerDictionary = new Dictionary<string, string> { { "RegisterCorrelationId", registerCorrelationId.ToString() } };
            using (_logger.BeginScope(registerDictionary))
            {
                var topic = args.ApplicationMessage.Topic;
                var payload = args.ApplicationMessage.ConvertPayloadToString();
                // The decoded payload string is used here for id extraction, then for logging and
                // dispatch.
                var (requestId, correlationId) = FetchRequestIdAndCorrelationId(payload);
                var dictionary = new Dictionary<string, string> { { "MQTTCorrelationId", correlationId }, { "RequestId", requestId } };
                using (_logger.BeginScope(dictionary))
                {
                    ApiRequestDispatcherArguments arguments = GetApiRequestDispatcherArguments(topic);

                    try
                    {
                        _logger.LogDebug("{MqttClientId} received a new message. Topic: {Topic}. Payload: {Payload}", Constants.MqttClientId, topic, payload);
                        ApiResponse apiResponse = await _apiRequestDispatcher.DispatchApiRequestAsync(arguments, payload);
                        // The reply goes to the resource parsed from the topic, not to one named
                        // in the payload.
                        await SendApiResponse(apiResponse, arguments.Resource);
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Failed to process message");
                        // The fallback reply uses the request id read earlier, so the caller still
                        // gets an answer on the same response topic.
                        var apiResponse = new ApiResponse(requestId, StatusCode.InternalError);
                        await SendApiResponse(apiResponse, arguments.Resource);
                    }
                }
            }
        }

        private ApiRequestDispatcherArguments GetApiRequestDispatcherArguments(string topic)
        {
            // For Api/Register/Request/X/Y the parts are Api, Register, Request, X and Y. Index 3
            // is parsed as Resource and index 4 as ApiAction, both ignoring case. Fewer than five
            // parts, or a name that matches no enum value, throws.
            string[] topicParts = topic.Split('/');
            if (topicParts.Length < 5)
            {
                throw new ArgumentException("Invalid topic format");
            }

            var resource = (Resource)Enum.Parse(typeof(Resource), topicParts[3], true);
            var action = (ApiAction)Enum.Parse(typeof(ApiAction), topicParts[4], true);

            var arguments = new ApiRequestDispatcherArguments
            {
                Resource = resource,
                Action = action,
            };

            return arguments;
        }

        private async Task SendApiResponse(ApiResponse apiResponse, Resource resource)
        {
            // Request id Abc for resource R gives Api/Service/Response/R/Abc; an empty request id
            // leaves a trailing slash.
            var fullApiResponseTopic = $"{Constants.ApiResponseTopic}/{resource}/{apiResponse.RequestId}";

            using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(Constants.BridgeTimeoutInSecond));

            // Publish errors are logged and never rethrown, so a failed reply does not fault the
            // message handler.
            try
            {
                var jsonOptions = new System.Text.Json.JsonSerializerOptions
                {
                    Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() }
                };

                string responseContents = System.Text.Json.JsonSerializer.Serialize(apiResponse, jsonOptions);

                _logger.LogDebug("About to publish message to topic: {fullApiResponseTopic}", fullApiResponseTopic);
                await PublishMessageAsync(fullApiResponseTopic, responseContents, cancellationTokenSource.Token);
                _logger.LogDebug("Message published to topic: {fullApiResponseTopic}", fullApiResponseTopic);
            }
            catch (TaskCanceledException e) when (cancellationTokenSource.IsCancellationRequested)
            {
                // Reached only when this method's own 60-second token caused the cancellation.
                _logger.LogError(e, "Timeout attempting to publish to ApiResponse Topic: {fullApiResponseTopic}", fullApiResponseTopic);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to send api response to ApiResponse Topic: {fullApiResponseTopic}", fullApiResponseTopic);
            }
        }

        public async Task StartAsync()
        {
            try
            {
                // The IsStarted guard makes repeat calls no-ops, and start failures are logged as
                // warnings instead of thrown.
                if (!_mqttClient.IsStarted)
                {
                    _logger.LogInformation("Starting {MqttClientId}", Constants.MqttClientId);
                    await _mqttClient.StartAsync(_mqttClientOptions);
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to start {Constants.MqttClientId}. {ex.Message}", Constants.MqttClientId, ex.Message);
            }
        }

        public async Task StopAsync()
        {
            try
            {
                // Stopping a client that is already stopped does nothing.
                if (_mqttClient.IsStarted)
                {
                    _logger.LogInformation("Stopping {Constants.MqttClientId}", Constants.MqttClientId);
                    await _mqttClient.StopAsync();
                }
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Failed to stop {Constants.MqttClientId}. {ex.Message}", Constants.MqttClientId, ex.Message);
            }
        }

        public async Task SubscribeToTopicAsync(string topic)
        {
            await _mqttClient.SubscribeAsync(topic);
        }

        public async Task UnsubscribeToTopicAsync(string topic)
        {
            await _mqttClient.UnsubscribeAsync(topic);
        }

        /// <summary>
        /// Cancellation is checked once, before queuing. EnqueueAsync hands the message to the
        /// managed client's queue rather than waiting for delivery.
        /// </summary>
        public async Task PublishMessageAsync(string topic, string message, CancellationToken token)
        {
            var payloadMessage = new MqttApplicationMessageBuilder()
                                        .WithTopic(topic)
                                        .WithPayload(message)
                                        .Build();
            token.ThrowIfCancellationRequested();
            await _mqttClient.EnqueueAsync(payloadMessage);
        }
    }
}
