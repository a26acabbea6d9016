// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
namespace MQTTnet.Client
{
    public class MqttClientOptions
    {
        public string ClientId { get; set; } = string.Empty;
        public string Server { get; set; } = "localhost";
        public int Port { get; set; } = 1883;
        public bool CleanSession { get; set; } = true;
    }
}
