// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
namespace MQTTnet.Protocol
{
    /// <summary>The MQTT 3.1.1 packet types this client sends and reads (the high nibble of the first byte).</summary>
    public enum MqttControlPacketType : byte
    {
        Connect = 1,
        ConnAck = 2,
        Publish = 3,
        Subscribe = 8,
        SubAck = 9,
        Unsubscribe = 10,
        UnsubAck = 11,
        PingReq = 12,
        PingResp = 13,
        Disconnect = 14
    }
}
