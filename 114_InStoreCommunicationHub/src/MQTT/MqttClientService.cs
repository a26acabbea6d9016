/*
 * Owns the hub's single internal MQTT client, which connects to the broker on localhost, and
 * routes what it receives. Notification topics go to the notification service, and every other
 * message is raised through OnMessageReceived for the bridge. StartAsync must run first, because
 * it builds the connection options that every later connect and reconnect reuses. The disconnected
 * handler retries every five seconds until StopAsync sets the stopping flag, and each successful
 * connect subscribes to the notification topics again.
 */
using InStore.CommunicationHub.Logging.Report;
using InStore.CommunicationHub.Services;
using InStore.CommunicationHub.Models;
using MQTTnet;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;

namespace InStore.CommunicationHub.MQTT;

public class MqttClientService : IMqttClientService, IHostedService
{
    private readonly IMqttClient _client;
    /// <summary>
    /// Ports outside 1 to Constants.MaxPortValue, including an unset 0, fall back to the default
    /// broker port.
    /// </summary>
    private readonly int _brokerPort;
    private MqttClientOptions _clientOptions;
    /// <summary>
    /// Set only by StopAsync; once it is true, a disconnect no longer schedules a reconnect.
    /// </summary>
    private bool _stopping;
    private readonly INotificationService _notificationService;
    private readonly IRemoteReportingService _remoteReportingService;
    private readonly ILogger<MqttClientService> _logger;
    public event Func<MqttApplicationMessageReceivedEventArgs, Task>? OnMessageReceived;

    public MqttClientService(INotificationService notificationService,
        IRemoteReportingService remoteReportingService,
        ILogger<MqttClientService> logger, IOptions<MqttOptions> mqttOptions)
    {
        _notificationService = notificationService;
        _remoteReportingService = remoteReportingService;
        _logger = logger;
        // The broker listens on MqttOptions:Port (Program), so the client connects there too.
        _brokerPort = mqttOptions.Value.Port is > 0 and <= Constants.MaxPortValue ? mqttOptions.Value.Port : Constants.DefaultMqttBrokerPortNumber;

        _client = new MqttClientFactory().CreateMqttClient();
        ConfigureMqttClient();
    }

    private void ConfigureMqttClient()
    {
        _client.ConnectedAsync += HandleConnectedAsync;
        _client.DisconnectedAsync += HandleDisconnectedAsync;
    }

    private async Task HandleConnectedAsync(MqttClientConnectedEventArgs args)
    {
        _logger.LogInformation("MqttClientService Successfully Connected");
       // Runs on every connect, reconnects included; StartAsync adds a second handler for the
       // wildcard form of this topic.
       await SubscribeToTopic("Api/Service/Notifications");
    }

    private Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs args)
    {
        // A failed connect attempt also arrives here, with ClientWasConnected false, so it feeds
        // the same retry.
        if (args.ClientWasConnected)
            _logger.LogInformation("MqttClientService was disconnected");
        else
            _logger.LogInformation("MqttClientService failed to connect");
        // MQTTnet 5 has no managed client: connect again after the delay it had, until stopped.
        if (!_stopping)
            _ = Task.Delay(TimeSpan.FromSeconds(5)).ContinueWith(_ => ConnectAsync());
        return Task.CompletedTask;
    }

    private async Task ConnectAsync()
    {
        try
        {
            // Failures are logged at debug level and swallowed; the disconnected handler reports
            // them and schedules the next attempt.
            await _client.ConnectAsync(_clientOptions);
        }
        catch (Exception ex)
        {
            _logger.LogDebug(ex, "MqttClientService connect failed");
        }
    }

    public async Task PublishMessage(string topic, string message, CancellationToken token)
    {
        var applicationMessage = new MqttApplicationMessageBuilder()
            .WithTopic(topic)
            .WithPayload(message)
            .Build();
        // A cancelled token stops the publish before anything is sent and surfaces to the caller
        // as OperationCanceledException.
        token.ThrowIfCancellationRequested();
        await _client.PublishAsync(applicationMessage, token);
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("MqttClientService starting");
        
        _remoteReportingService.Start();
        _clientOptions = new MqttClientOptionsBuilder()
                .WithClientId("InternalMqttClient")
                .WithTcpServer("localhost", _brokerPort)
                .Build();

        // Handlers are attached before connecting, so no message or connect event is missed.
        _client.ApplicationMessageReceivedAsync += ApplicationMessageReceivedAsync;
        // Subscribed on every connect, as the managed client kept it.
        _client.ConnectedAsync += _ => SubscribeToTopic("Api/Service/Notifications/#");
        await ConnectAsync();
    }

    private async Task ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs args)
    {
        _logger.LogDebug(
            "Message received from ClientId: {args.ClientId}, {args.ApplicationMessage.PayloadSegment}",
            args.ClientId,
            args.ApplicationMessage.ConvertPayloadToString());

        // A substring match, so any topic that contains this text, including the wildcard subtree,
        // is treated as a notification.
        if (args.ApplicationMessage.Topic.Contains("Api/Service/Notifications"))
        {
            var payload = args.ApplicationMessage.ConvertPayloadToString();


            await _notificationService.SendNotification(args.ApplicationMessage.Topic, payload);
        }
        else
        {
            // Everything else, such as bridge responses, goes to the OnMessageReceived
            // subscribers; with no subscriber the message is dropped.
            OnMessageReceived?.Invoke(args);
        }
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("MqttClientService stopping");
        _stopping = true;
        await _client.DisconnectAsync();
    }

    public async Task SubscribeToTopic(string topic)
    {
        await _client.SubscribeAsync(topic);
    }


    public async Task UnsubscribeToTopic(string topic)
    {
        // A lost connection has already dropped the subscription (the managed client did not throw here).
        if (_client.IsConnected)
            await _client.UnsubscribeAsync(topic);
    }
}
