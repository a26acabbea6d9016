/*
 * Tracks the primary register's MQTT connection and subscription state. Callers report connect,
 * disconnect, subscribe and unsubscribe events and read each status back as an enum value. A
 * default-initialised subscription status reads as Subscribed, because that member is 0.
 */
namespace InStore.CommunicationHub.Middleware
{
    public interface IPrimaryRegisterMonitor
    {
        void PrimaryRegisterDisconnected();

        void PrimaryRegisterConnected();

        void PrimaryRegisterSubscribed(string topic);

        void PrimaryRegisterUnsubscribed(string topic);

        PrimaryRegisterMqttStatus GetPrimaryRegisterMqttStatus();

        PrimaryRegisterSubscriptionStatus GetPrimaryRegisterSubscriptionStatus();
    }

    public enum PrimaryRegisterMqttStatus
    {
        Disconnected = 0,
        Connected = 1,
    }

    public enum PrimaryRegisterSubscriptionStatus
    {
        Subscribed = 0,
        Unsubscribed = 1,
    }
}
