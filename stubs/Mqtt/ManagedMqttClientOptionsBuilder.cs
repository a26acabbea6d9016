// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
using System;
using MQTTnet.Client;

namespace MQTTnet.Extensions.ManagedClient
{
    public class ManagedMqttClientOptionsBuilder
    {
        private readonly ManagedMqttClientOptions _options = new ManagedMqttClientOptions();

        public ManagedMqttClientOptionsBuilder WithAutoReconnectDelay(TimeSpan delay) { _options.AutoReconnectDelay = delay; return this; }
        public ManagedMqttClientOptionsBuilder WithClientOptions(MqttClientOptions options) { _options.ClientOptions = options; return this; }
        public ManagedMqttClientOptions Build() => _options;
    }
}
