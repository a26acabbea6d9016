/*
 * Contract that sends one bridge request and returns the raw reply bytes.
 */
using InStore.CommunicationHub.Models;

namespace InStore.CommunicationHub.MQTT;

public interface IMqttBridge
{
    Task<ArraySegment<byte>> SendRequest(MqttBridgeRequest request, CancellationToken token);
}
