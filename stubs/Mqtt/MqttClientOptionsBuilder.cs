// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
namespace MQTTnet.Client
{
    public class MqttClientOptionsBuilder
    {
        private readonly MqttClientOptions _options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithClientId(string clientId) { _options.ClientId = clientId; return this; }
        public MqttClientOptionsBuilder WithTcpServer(string server, int? port = null) { _options.Server = server; _options.Port = port ?? 1883; return this; }
        public MqttClientOptionsBuilder WithCleanSession(bool cleanSession = true) { _options.CleanSession = cleanSession; return this; }
        public MqttClientOptions Build() => _options;
    }
}
