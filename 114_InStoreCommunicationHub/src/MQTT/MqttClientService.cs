using InStore.CommunicationHub.Logging.Report;
using InStore.CommunicationHub.Services;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Extensions.ManagedClient;
using Microsoft.Extensions.Hosting;

namespace InStore.CommunicationHub.MQTT;

public class MqttClientService : IMqttClientService, IHostedService
{
    private readonly IManagedMqttClient _client;
    private readonly INotificationService _notificationService;
    private readonly IRemoteReportingService _remoteReportingService;
    private readonly ILogger<MqttClientService> _logger;
    public event Func<MqttApplicationMessageReceivedEventArgs, Task>? OnMessageReceived;

    public MqttClientService(INotificationService notificationService,
        IRemoteReportingService remoteReportingService,
        ILogger<MqttClientService> logger)
    {
        _notificationService = notificationService;
        _remoteReportingService = remoteReportingService;
        _logger = logger;
        
        _client = new MqttFactory().CreateManagedMqttClient();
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
       await SubscribeToTopic("Api/Service/Notifications");
    }

    private Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs args)
    {
        if (args.ClientWasConnected)
            _logger.LogInformation("MqttClientService was disconnected");
        else
            _logger.LogInformation("MqttClientService failed to connect");
        return Task.CompletedTask;
    }

    public async Task PublishMessage(string topic, string message, CancellationToken token)
    {
        var applicationMessage = new MqttApplicationMessageBuilder()
            .WithTopic(topic)
            .WithPayload(message)
            .Build();
        token.ThrowIfCancellationRequested();
        await _client.EnqueueAsync(applicationMessage);
    }

    public async Task StartAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("MqttClientService starting");
        
        _remoteReportingService.Start();
        var options = new ManagedMqttClientOptionsBuilder().WithAutoReconnectDelay(TimeSpan.FromSeconds(5))
            .WithClientOptions(new MqttClientOptionsBuilder()
                .WithClientId("InternalMqttClient")
                .WithTcpServer("localhost", 1883)
                .Build()).Build();

        _client.ApplicationMessageReceivedAsync += ApplicationMessageReceivedAsync;
        await SubscribeToTopic("Api/Service/Notifications/#");
        await _client.StartAsync(options);
    }

    private async Task ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs args)
    {
        _logger.LogDebug(
            "Message received from ClientId: {args.ClientId}, {args.ApplicationMessage.PayloadSegment}",
            args.ClientId,
            args.ApplicationMessage.PayloadSegment);

        if (args.ApplicationMessage.Topic.Contains("Api/Service/Notifications"))
        {
            var payload = System.Text.Encoding.UTF8.GetString(args.ApplicationMessage.PayloadSegment);


            await _notificationService.SendNotification(args.ApplicationMessage.Topic, payload);
        }
        else
        {
            OnMessageReceived?.Invoke(args);
        }
    }

    public async Task StopAsync(CancellationToken cancellationToken)
    {
        _logger.LogInformation("MqttClientService stopping");
        await _client.StopAsync(true);
    }

    public async Task SubscribeToTopic(string topic)
    {
        await _client.SubscribeAsync(topic);
    }


    public async Task UnsubscribeToTopic(string topic)
    {
        await _client.UnsubscribeAsync(topic);
    }
}
