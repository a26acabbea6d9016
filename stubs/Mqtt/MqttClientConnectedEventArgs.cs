// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
using System;

namespace MQTTnet.Client
{
    public class MqttClientConnectedEventArgs : EventArgs
    {
    }
}
