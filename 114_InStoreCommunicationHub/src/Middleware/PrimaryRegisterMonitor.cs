/*
 * Holds the connection state and subscription state of the primary register, which
 * PrimaryRegisterCheckMiddleware reads on each request. The four event methods set these fields,
 * and each update takes the lock for its own field. Both states start as Disconnected and
 * Unsubscribed, so requests are rejected until a connect and a subscription to the register
 * request topic have both been recorded.
 */
using Microsoft.Extensions.Logging;

namespace InStore.CommunicationHub.Middleware;

public class PrimaryRegisterMonitor : IPrimaryRegisterMonitor
{
    private readonly ILogger<PrimaryRegisterCheckMiddleware> _logger;
    private PrimaryRegisterMqttStatus _primaryRegisterMqttStatus;
    private PrimaryRegisterSubscriptionStatus _primaryRegisterSubscriptionStatus;
    private readonly object _primaryRegisterMqttStatusLock;
    private readonly object _primaryRegisterSubscriptionLock;

    public PrimaryRegisterMonitor(ILogger<PrimaryRegisterCheckMiddleware> logger)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _primaryRegisterMqttStatusLock = new();
        _primaryRegisterSubscriptionLock = new();
        _primaryRegisterMqttStatus = PrimaryRegisterMqttStatus.Disconnected;
        _primaryRegisterSubscriptionStatus = PrimaryRegisterSubscriptionStatus.Unsubscribed;
    }

    public void PrimaryRegisterDisconnected()
    {
        // A disconnect also clears the subscription, so after reconnecting, requests stay rejected
        // until the register subscribes again.
        UpdatePrimaryRegisterStatus(PrimaryRegisterMqttStatus.Disconnected);
        UpdatePrimaryRegisterSubscriptionStatus(PrimaryRegisterSubscriptionStatus.Unsubscribed);
    }

    public void PrimaryRegisterConnected()
    {
        // Only the connection state changes here; the subscription state stays as it was.
        UpdatePrimaryRegisterStatus(PrimaryRegisterMqttStatus.Connected);
    }

    public void PrimaryRegisterSubscribed(string topic)
    {
        // This is plain string equality: only the exact filter Api/Register/Request/# counts, not
        // a narrower topic such as Api/Register/Request/x.
        if (topic == "Api/Register/Request/#")
        {
            UpdatePrimaryRegisterSubscriptionStatus(PrimaryRegisterSubscriptionStatus.Subscribed);
        }
    }

    public void PrimaryRegisterUnsubscribed(string topic)
    {
        if (topic == "Api/Register/Request/#")
        {
            UpdatePrimaryRegisterSubscriptionStatus(PrimaryRegisterSubscriptionStatus.Unsubscribed);
        }
    }

    public PrimaryRegisterMqttStatus GetPrimaryRegisterMqttStatus()
    {
        return _primaryRegisterMqttStatus;
    }

    public PrimaryRegisterSubscriptionStatus GetPrimaryRegisterSubscriptionStatus()
    {
        return _primaryRegisterSubscriptionStatus;
    }

    private void UpdatePrimaryRegisterStatus(PrimaryRegisterMqttStatus primaryRegisterMqttStatus)
    {
        lock (_primaryRegisterMqttStatusLock)
        {
            _primaryRegisterMqttStatus = primaryRegisterMqttStatus;
        }
    }

    private void UpdatePrimaryRegisterSubscriptionStatus(PrimaryRegisterSubscriptionStatus primaryRegisterSubscriptionStatus)
    {
        lock (_primaryRegisterSubscriptionLock)
        {
            _primaryRegisterSubscriptionStatus = primaryRegisterSubscriptionStatus;
        }
    }
}
