/*
 * Handles the MQTT broker's server events. It logs them and tells the primary register monitor
 * when the register client connects, disconnects or subscribes. It keeps two subscription counters
 * that only trigger warnings when more than one subscriber holds the register request topic or an
 * Api/Service topic. Connections are never refused.
 */
using MQTTnet.Server;
using InStore.CommunicationHub.Middleware;

namespace InStore.CommunicationHub.MQTT;

public class MqttController
{
    /// <summary>
    /// Counts subscriptions to any topic that contains Api/Service; the hub's own client subscribes
    /// to notification and response topics there, so those subscriptions count too.
    /// </summary>
    private int _currentInStoreApiTopicSubscription;
    public const int MaxApiTopicSubscription = 1;
    private int _currentInStoreHostTopicSubscription;
    public const int MaxPrimaryTopicSubscription = 1;
    private readonly ILogger<MqttController> _logger;
    private readonly IPrimaryRegisterMonitor _primaryRegisterMonitor;
    

    public MqttController(ILogger<MqttController> logger, IPrimaryRegisterMonitor primaryRegisterMonitor)
    {
        _logger = logger;
        _primaryRegisterMonitor = primaryRegisterMonitor;
    }

    public Task OnClientConnected(ClientConnectedEventArgs args)
    {
        _logger.LogInformation("Client {args.ClientId} connected.", args.ClientId);

        switch (args.ClientId)
        {
            // Matched by exact client id; other clients are only logged.
            case "Register-MQTT-Client":
                _primaryRegisterMonitor.PrimaryRegisterConnected();
                break;
        }

        return Task.CompletedTask;
    }

    public Task OnClientDisconnected(ClientDisconnectedEventArgs args)
    {
        _logger.LogInformation(
            "Client {args.ClientId} disconnected due toDisconnectType: {args.DisconnectType}, ReasonCode: {args.ReasonCode}, ReasonString: {args.ReasonString}",
            args.ClientId, args.DisconnectType, args.ReasonCode, args.ReasonString);
        switch (args.ClientId)
        {
            case "Register-MQTT-Client":
                // A disconnect of the register client lowers both counters once, whatever it had
                // subscribed to.
                _currentInStoreHostTopicSubscription--;
                _currentInStoreApiTopicSubscription--;
                _primaryRegisterMonitor.PrimaryRegisterDisconnected();
                break;
        }

        return Task.CompletedTask;
    }

    public Task OnClientSubscribed(ClientSubscribedTopicEventArgs args)
    {
        var topic = args.TopicFilter.Topic;
        switch (topic)
        {
            // Exact match on the filter string, so another wildcard form of the request topic is
            // not counted.
            case "Api/Register/Request/#":
                _currentInStoreHostTopicSubscription++;
                if (_currentInStoreHostTopicSubscription > MaxPrimaryTopicSubscription)
                    _logger.LogWarning("More than {MaxPrimaryTopicSubscription} clients subscribed to Host Topic",
                        MaxPrimaryTopicSubscription);
                break;
        }
        
        // Called for every topic, not only the register's, with the raw filter string.
        _primaryRegisterMonitor.PrimaryRegisterSubscribed(topic);

        if (topic.Contains("Api/Service"))
        {
            // Example: a second Api/Service subscription raises the count to 2, above
            // MaxApiTopicSubscription of 1, so a warning is logged; nothing is rejected.
            _currentInStoreApiTopicSubscription++;
            if (_currentInStoreApiTopicSubscription > MaxApiTopicSubscription)
                _logger.LogWarning("More than {MaxApiTopicSubscription} clients subscribed to Api Topic",
                    MaxApiTopicSubscription);
        }

        _logger.LogInformation("Client {args.ClientId} subscribed to Topic: {topic}", args.ClientId, topic);
        return Task.CompletedTask;
    }

    public Task OnClientUnsubscribed(ClientUnsubscribedTopicEventArgs args)
    {
        _logger.LogInformation("Client {args.ClientId} unsubscribed from Topic: {args.TopicFilter}", args.ClientId,
            args.TopicFilter);
        // Lowers the host counter for any unsubscribed topic; the API counter is lowered only when
        // the register client disconnects.
        _currentInStoreHostTopicSubscription--;
        _primaryRegisterMonitor.PrimaryRegisterUnsubscribed(args.TopicFilter);
        return Task.CompletedTask;
    }

    public Task OnServerStarted(EventArgs args)
    {
        _logger.LogInformation("MQTT Server has started");
        return Task.CompletedTask;
    }

    public Task OnServerStopped(EventArgs args)
    {
        _logger.LogInformation("MQTT Server has stopped");
        return Task.CompletedTask;
    }

    /// <summary>
    /// Nothing is set on the event arguments, so every client that tries to connect is accepted.
    /// </summary>
    public Task ValidateConnection(ValidatingConnectionEventArgs eventArgs)
    {
        _logger.LogInformation("Client {eventArgs.ClientId} wants to connect. Accepting!", eventArgs.ClientId);
        return Task.CompletedTask;
    }
}
