// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
using System.Text;

namespace MQTTnet
{
    public class MqttApplicationMessageBuilder
    {
        private readonly MqttApplicationMessage _message = new MqttApplicationMessage();

        public MqttApplicationMessageBuilder WithTopic(string topic) { _message.Topic = topic; return this; }
        public MqttApplicationMessageBuilder WithPayload(string payload) { _message.Payload = Encoding.UTF8.GetBytes(payload ?? string.Empty); return this; }
        public MqttApplicationMessage Build() => _message;
    }
}
