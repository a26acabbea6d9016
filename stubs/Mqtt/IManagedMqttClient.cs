// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
using System;
using System.Threading.Tasks;
using MQTTnet.Client;

namespace MQTTnet.Extensions.ManagedClient
{
    public interface IManagedMqttClient : IDisposable
    {
        event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;
        bool IsStarted { get; }
        bool IsConnected { get; }
        Task StartAsync(ManagedMqttClientOptions options);
        Task StopAsync();
        Task SubscribeAsync(string topic);
        Task UnsubscribeAsync(string topic);
        Task EnqueueAsync(MqttApplicationMessage applicationMessage);
    }
}
