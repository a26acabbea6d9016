/*
 * Broker port, and the bridge's response timeout in milliseconds, one minute by default.
 */
namespace InStore.CommunicationHub.Models;

public class MqttOptions
{
    public int Port { get; set; }
    public int BridgeTimeout { get; set; } = 60000;
}
