// Stand-in for MQTTnet 4 (client and managed client), which 167 is written against: the served
// MQTTnet 5 has no .NET Framework build. A small MQTT 3.1.1 client over TCP (connect, subscribe,
// unsubscribe, QoS 0 publish), members 167 calls only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client;
using MQTTnet.Protocol;

namespace MQTTnet.Extensions.ManagedClient
{
    /// <summary>
    /// Keeps one connection to the broker while started: connects, subscribes again to the topics
    /// it holds, raises the events, delivers what was queued while it was away, and reconnects
    /// after the delay when the connection drops. Messages go out with QoS 0.
    /// </summary>
    public class ManagedMqttClient : IManagedMqttClient
    {
        private readonly object _sync = new object();
        private readonly HashSet<string> _subscriptions = new HashSet<string>();
        private readonly Queue<MqttApplicationMessage> _pending = new Queue<MqttApplicationMessage>();
        private readonly SemaphoreSlim _writeLock = new SemaphoreSlim(1, 1);
        private CancellationTokenSource _stop;
        private TcpClient _tcp;
        private Stream _stream;
        private int _packetId;

        public event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        public event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        public event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;

        public bool IsStarted => _stop != null;
        public bool IsConnected => _stream != null;

        public Task StartAsync(ManagedMqttClientOptions options)
        {
            if (options?.ClientOptions == null) throw new ArgumentNullException(nameof(options));
            if (_stop != null) throw new InvalidOperationException("The managed client is already started.");
            _stop = new CancellationTokenSource();
            var token = _stop.Token;
            Task.Run(() => RunAsync(options, token));
            return Task.CompletedTask;
        }

        public async Task StopAsync()
        {
            var stop = _stop;
            if (stop == null) return;
            _stop = null;
            stop.Cancel();
            var stream = _stream;
            if (stream != null)
            {
                try { await WriteAsync(stream, (byte)((int)MqttControlPacketType.Disconnect << 4), new byte[0]); } catch (Exception) { }
            }
            lock (_sync) { _tcp?.Close(); }
        }

        public async Task SubscribeAsync(string topic)
        {
            lock (_sync) { _subscriptions.Add(topic); }
            var stream = _stream;
            if (stream != null) await SendSubscriptionAsync(stream, MqttControlPacketType.Subscribe, topic);
        }

        public async Task UnsubscribeAsync(string topic)
        {
            lock (_sync) { _subscriptions.Remove(topic); }
            var stream = _stream;
            if (stream != null) await SendSubscriptionAsync(stream, MqttControlPacketType.Unsubscribe, topic);
        }

        /// <summary>
        /// When connected, the message is written straight to the socket, while the real managed
        /// client always queues it and lets a background loop publish it.
        /// </summary>
        public async Task EnqueueAsync(MqttApplicationMessage applicationMessage)
        {
            var stream = _stream;
            if (stream != null)
            {
                try { await PublishAsync(stream, applicationMessage); return; }
                catch (Exception) when (_stop != null) { }
            }
            lock (_sync) { _pending.Enqueue(applicationMessage); }
        }

        public void Dispose() => StopAsync().GetAwaiter().GetResult();

        private async Task RunAsync(ManagedMqttClientOptions options, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                Exception failure = null;
                var connected = false;
                var tcp = new TcpClient();
                try
                {
                    lock (_sync) { _tcp = tcp; }
                    await tcp.ConnectAsync(options.ClientOptions.Server, options.ClientOptions.Port);
                    var stream = tcp.GetStream();
                    await WriteAsync(stream, (byte)((int)MqttControlPacketType.Connect << 4), ConnectBody(options.ClientOptions));
                    var connAck = await ReadPacketAsync(stream);
                    if (connAck.Type != MqttControlPacketType.ConnAck || connAck.Body.Length < 2 || connAck.Body[1] != 0)
                    {
                        throw new IOException("The broker refused the connection (" + (connAck.Body.Length > 1 ? connAck.Body[1] : -1) + ").");
                    }
                    _stream = stream;
                    connected = true;
                    string[] topics;
                    lock (_sync) { topics = _subscriptions.ToArray(); }
                    foreach (var topic in topics) await SendSubscriptionAsync(stream, MqttControlPacketType.Subscribe, topic);
                    if (ConnectedAsync != null) await ConnectedAsync(new MqttClientConnectedEventArgs());
                    while (true)
                    {
                        MqttApplicationMessage message;
                        lock (_sync) { message = _pending.Count > 0 ? _pending.Dequeue() : null; }
                        if (message == null) break;
                        await PublishAsync(stream, message);
                    }
                    while (!token.IsCancellationRequested)
                    {
                        var packet = await ReadPacketAsync(stream);
                        // Incoming QoS 1 and 2 messages are passed on without a PUBACK or PUBREC,
                        // whereas the real client acknowledges them.
                        if (packet.Type == MqttControlPacketType.Publish && ApplicationMessageReceivedAsync != null)
                        {
                            await ApplicationMessageReceivedAsync(new MqttApplicationMessageReceivedEventArgs(ReadPublish(packet)));
                        }
                    }
                }
                catch (Exception exception)
                {
                    failure = exception;
                }
                _stream = null;
                lock (_sync) { tcp.Close(); }
                if (connected && DisconnectedAsync != null)
                {
                    try { await DisconnectedAsync(new MqttClientDisconnectedEventArgs(failure?.Message, failure)); } catch (Exception) { }
                }
                try { await Task.Delay(options.AutoReconnectDelay, token); } catch (OperationCanceledException) { }
            }
        }

        /// <summary>
        /// Only the client id and the clean-session flag go into CONNECT, so the user name,
        /// password, will and TLS settings that the real client sends or uses from the options are
        /// ignored.
        /// </summary>
        private static byte[] ConnectBody(MqttClientOptions options)
        {
            var body = new List<byte> { 0, 4, (byte)'M', (byte)'Q', (byte)'T', (byte)'T', 4 };
            body.Add((byte)(options.CleanSession ? 0x02 : 0x00));
            // With keep-alive zero the broker never times the link out and no PINGREQ is sent,
            // whereas the real client pings at the options' KeepAlivePeriod.
            body.AddRange(new byte[] { 0, 0 }); // keep alive off
            body.AddRange(EncodeString(options.ClientId));
            return body.ToArray();
        }

        private Task SendSubscriptionAsync(Stream stream, MqttControlPacketType type, string topic)
        {
            var id = (ushort)(Interlocked.Increment(ref _packetId) % ushort.MaxValue + 1);
            var body = new List<byte> { (byte)(id >> 8), (byte)id };
            body.AddRange(EncodeString(topic));
            if (type == MqttControlPacketType.Subscribe) body.Add(0); // QoS 0
            return WriteAsync(stream, (byte)(((int)type << 4) | 0x02), body.ToArray());
        }

        /// <summary>
        /// Every message goes out at QoS 0 without the retain flag, while the real client publishes
        /// at the message's own QoS and retain setting.
        /// </summary>
        private Task PublishAsync(Stream stream, MqttApplicationMessage message)
        {
            var body = EncodeString(message.Topic).Concat(message.Payload ?? new byte[0]).ToArray();
            return WriteAsync(stream, (byte)((int)MqttControlPacketType.Publish << 4), body);
        }

        private static MqttApplicationMessage ReadPublish((MqttControlPacketType Type, byte Flags, byte[] Body) packet)
        {
            var topicLength = (packet.Body[0] << 8) | packet.Body[1];
            var offset = 2 + topicLength + (((packet.Flags >> 1) & 3) > 0 ? 2 : 0);
            return new MqttApplicationMessage
            {
                Topic = Encoding.UTF8.GetString(packet.Body, 2, topicLength),
                Payload = packet.Body.Skip(offset).ToArray()
            };
        }

        private static byte[] EncodeString(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            return new[] { (byte)(bytes.Length >> 8), (byte)bytes.Length }.Concat(bytes).ToArray();
        }

        private async Task WriteAsync(Stream stream, byte header, byte[] body)
        {
            var packet = new List<byte> { header };
            var length = body.Length;
            do
            {
                var digit = (byte)(length % 128);
                length /= 128;
                packet.Add(length > 0 ? (byte)(digit | 0x80) : digit);
            } while (length > 0);
            packet.AddRange(body);
            await _writeLock.WaitAsync();
            try { await stream.WriteAsync(packet.ToArray(), 0, packet.Count); }
            finally { _writeLock.Release(); }
        }

        private static async Task<(MqttControlPacketType Type, byte Flags, byte[] Body)> ReadPacketAsync(Stream stream)
        {
            var header = (await ReadExactlyAsync(stream, 1))[0];
            int length = 0, multiplier = 1;
            byte digit;
            do
            {
                digit = (await ReadExactlyAsync(stream, 1))[0];
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            return ((MqttControlPacketType)(header >> 4), (byte)(header & 0x0F), await ReadExactlyAsync(stream, length));
        }

        private static async Task<byte[]> ReadExactlyAsync(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (var read = 0; read < count;)
            {
                var n = await stream.ReadAsync(buffer, read, count - read);
                if (n == 0) throw new EndOfStreamException("The broker closed the connection.");
                read += n;
            }
            return buffer;
        }
    }
}
