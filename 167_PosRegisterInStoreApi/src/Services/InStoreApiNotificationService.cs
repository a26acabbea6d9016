/*
 * Turns register events into MQTT notifications while the in-store API flag is on. Only
 * ChangesetPublishedEvent produces a message, published as a LastModifiedTime event that carries
 * the changeset's Created value as text. Other events, and a disabled flag, return without
 * publishing. Any failure is logged as a warning and not rethrown, so callers of the public method
 * do not see publish errors.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using InStore.CommunicationHub.Common.InstoreAPI;
using Microsoft.Extensions.Logging;
using Pos.State.Events;

namespace Pos.Register.InStoreApi.Services
{
    public class InStoreApiNotificationService : IInStoreApiNotificationService
    {
        private readonly IInStoreApiMonitoringService _inStoreApiMonitoringService;
        private readonly IMqttClientService _mqttClientService;
        private readonly ILogger<InStoreApiNotificationService> _logger;

        public InStoreApiNotificationService(IInStoreApiMonitoringService inStoreApiMonitoringService,
                                                   IMqttClientService mqttClientService,
                                                   ILogger<InStoreApiNotificationService> logger)
        {
            _inStoreApiMonitoringService = inStoreApiMonitoringService ?? throw new ArgumentNullException(nameof(IInStoreApiMonitoringService));
            _mqttClientService = mqttClientService ?? throw new ArgumentNullException(nameof(IMqttClientService));
            _logger = logger ?? throw new ArgumentNullException(nameof(ILogger));
        }

        public async ValueTask PublishNotificationAsync(EventBase eventBase)
        {
            try
            {
                if (!_inStoreApiMonitoringService.EnableInStoreApi)
                {
                    return;
                }

                if (eventBase is ChangesetPublishedEvent changeSet)
                {
                    // Awaiting inside the try means errors from the private overload and the MQTT
                    // publish are caught and logged below.
                    await PublishNotificationAsync(ApiEventType.LastModifiedTime, changeSet.Created.ToString());
                }
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "Failed to publish notification");
            }
        }

        private async Task PublishNotificationAsync(ApiEventType eventType, string message)
        {
            // For LastModifiedTime the topic becomes Api/Service/Notifications/LastModifiedTime,
            // since the enum formats as its name.
            var topic = $"{Constants.ApiServiceNotificationsTopic}/{eventType}";
            var apiEvent = new ApiEvent { Event = eventType, Data = message };

            // The string enum converter writes Event as its name, for example LastModifiedTime,
            // instead of its numeric value.
            var jsonOptions = new System.Text.Json.JsonSerializerOptions
            {
                Converters = { new System.Text.Json.Serialization.JsonStringEnumConverter() }
            };

            var payloadString = System.Text.Json.JsonSerializer.Serialize(apiEvent, jsonOptions);

            // The 60-second token is checked only once, inside PublishMessageAsync, before the
            // message is queued.
            using var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(Constants.BridgeTimeoutInSecond));
            _logger.LogDebug($"Publishing Api notification. Topic: {topic}. Content: {payloadString}");
            await _mqttClientService.PublishMessageAsync(topic, payloadString, cancellationTokenSource.Token);
        }
    }

    /// <summary>
    /// The notification payload body: the event type plus its data as text.
    /// </summary>
    public class ApiEvent
    {
        public ApiEventType Event { get; set; }
        public string Data { get; set; }
    }
}
