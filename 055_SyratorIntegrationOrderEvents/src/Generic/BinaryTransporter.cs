/*
 * Sends an event payload as raw ASCII bytes over a fresh TCP connection to a fixed address and
 * port. The address and port are parsed once in the constructor. Each SendEvent opens its own
 * TcpClient, writes the whole buffer and disposes the client. Any exception is logged at debug
 * level and swallowed, so callers never learn whether delivery worked.
 */
using Syrator.Integration.OrderEvents.Interfaces;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace Syrator.Integration.OrderEvents.Generic
{
    public class BinaryTransporter : IGenericIntegration
    {
        private const int ReceiveTimeoutMilliseconds = 2000; //set to 2 second
        private const int SendTimeoutMilliseconds = 2000; //set to 2 second

        private readonly ILogger _logger;

        private readonly IPAddress _ipAddress;
        private readonly int _port;

        public BinaryTransporter(ILogger logger, GenericBinarySettings settings)
        {
            var jsonOptions = new JsonSerializerOptions { WriteIndented = true };
            _logger = logger;
            _logger?.LogDebug("BinaryTransporter initialized:\n" + settings.SerializePrettify());
            // IPAddress.Parse throws on text that is not a valid address, so bad settings fail
            // construction rather than the first send.
            _ipAddress = IPAddress.Parse(settings.IpAddress.Trim());
            _port = settings.Port;
        }
        public void SendEvent(string payload)
        {
            try
            {
                // ASCII encoding turns each character outside 0–127 into '?', and a null or empty
                // payload becomes a zero-length write that still opens a connection.
                var bytes = string.IsNullOrEmpty(payload) ? new byte[] { } : ASCIIEncoding.ASCII.GetBytes(payload);
                SendDataTcp(bytes);
            }
            catch (Exception ex)
            {
                _logger?.LogDebug($"{nameof(BinaryTransporter)}: Exception: {ex}");
            }
        }

        public void ConnectAndSendData(TcpClient client, byte[] data)
        {
            // connect to the server
            if (client.Connected == true) return;
            client.Client.Connect(_ipAddress, _port);
            _logger?.LogDebug("BinaryTransporter: sending data to client");
            //transfer the data
            using (var stream = client.GetStream())
            {
                stream.Write(data, 0, data.Length);
                stream.Close();
            }
        }
        private void SendDataTcp(byte[] data)
        {
            // Both 2-second timeouts apply to this socket's reads and writes.
            using (var client = new TcpClient() { NoDelay = true, ReceiveTimeout = ReceiveTimeoutMilliseconds, SendTimeout = SendTimeoutMilliseconds })
            {
                ConnectAndSendData(client, data);
            }
        }        
    }
}
