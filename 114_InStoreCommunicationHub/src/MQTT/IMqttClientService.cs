/*
 * Contract for publishing text to MQTT topics, subscribing to and unsubscribing from them, and
 * raising an async event for each received message.
 */
using MQTTnet;
using System;
using System.Threading.Tasks;

namespace InStore.CommunicationHub.MQTT;

public interface IMqttClientService
{
    Task PublishMessage(string topic, string message, CancellationToken token);
    Task SubscribeToTopic(string topic);
    Task UnsubscribeToTopic(string topic);
    event Func<MqttApplicationMessageReceivedEventArgs, Task> OnMessageReceived;
}
