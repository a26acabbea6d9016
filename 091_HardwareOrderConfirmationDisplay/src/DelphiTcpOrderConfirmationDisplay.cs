/*
 * Drives an order confirmation display over TCP by sending byte packets either at once or through
 * WriteToBuffer. Initialize must run first: it stores the settings and creates the TcpClient that
 * OpenInternal connects. CloseInternal replaces that client with a fresh, unconnected one so a
 * later open can connect again. Open, Close and SendData share one lock around the client and its
 * stream, and SendData reconnects and retries a failed write once before giving up. Enquiry and
 * GetStatus send a request and then read the reply straight from the stream.
 */
using Syrator;
using Syrator.Hardware;
using Syrator.Net.Sockets;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Hardware.OrderConfirmationDisplay.Delphi
{
    /// <summary>
    ///   Implements the <see cref="DelphiOrderConfirmationCore" /> using a TCP/IP connection.
    /// </summary>
    public class DelphiTcpOrderConfirmationDisplay : DelphiOrderConfirmationCore
    {
        /// <summary>
        ///   The default timeout in milliseconds when the socket is connecting.
        /// </summary>
        private const int ConnectTimeout = 500;

        /// <summary>
        ///   The default timeout in milliseconds when the socket is receiving data.
        /// </summary>
        private const int ReceiveTimeout = 1000;

        /// <summary>
        ///   The default timeout in milliseconds when the socket is sending data.
        /// </summary>
        private const int SendTimeout = 500;

        /// <summary>
        ///   The client that is responsible for connecting to the <see cref="DelphiTcpOrderConfirmationDisplay" />.
        /// </summary>
        private TcpClient _client;

        /// <summary>
        ///   The network stream that roots traffic.
        /// </summary>
        private NetworkStream _clientStream;

        /// <summary>
        ///   Locks concurrent access to the thread.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        ///   The settings that this instance was configured with.
        /// </summary>
        private OrderConfirmationDisplaySettings _settings;

        /// <summary>
        /// Only passes the logger on; no client or settings exist until Initialize runs.
        /// </summary>
        public DelphiTcpOrderConfirmationDisplay(ILogger log)
            : base(log)
        {
        }

        public override bool Close()
        {
            lock (_lockObject)
            {
                CloseInternal();
            }

            return true;
        }

        private void CloseInternal()
        {
            // Does nothing when no client exists.
            if (_client != null)
            {
                if (_clientStream != null)
                {
                    _clientStream.Close();
                    _clientStream = null;
                }

                _client.Close();
                _client = null;
                // A closed TcpClient cannot be reconnected, so a new unconnected one replaces it
                // for OpenInternal to connect. Unlike the client built in Initialize, this one
                // also sets NoDelay.
                _client = new TcpClient
                          {
                              NoDelay = true,
                              ReceiveTimeout = ReceiveTimeout,
                              SendTimeout = SendTimeout
                          };
            }
        }

        public void Enquiry()
        {
            var data = new List<byte>(1024) { (byte)PacketType.Enquiry };

            // The one-byte packet goes through the single-argument SendData overload before any
            // reply is awaited.
            SendData(data.ToArray());

            try
            {
                // Waits up to the 1000 ms receive timeout for one reply byte and discards its
                // value. A timeout or broken link surfaces as an IOException and is rewrapped.
                _clientStream.ReadByte();
            }
            catch (IOException exception)
            {
                throw new OrderConfirmationDisplayException(exception);
            }
        }

        /// <summary>
        ///   Request the current status.
        /// </summary>
        public string GetStatus(int requestId)
        {
            var packet = new List<byte>(1024);
            var buffer = new byte[2048];
            int length = -1;

            // Builds a four-byte request: 0x02, the GetOCSStatus type (0x86), 0x01 and 0x03.
            packet.Add(0x02);
            packet.Add((byte)PacketType.GetOCSStatus);
            packet.Add(0x01);
            packet.Add(0x03);

            SendData(packet.ToArray());

            lock (_lockObject)
            {
                // One Read returns only the bytes available at that moment, at most 2048, so a
                // reply longer than that or arriving in pieces comes back in part.
                length = _clientStream.Read(buffer, 0, buffer.Length);
            }

            // Only the bytes actually read are decoded as ASCII, and a zero-length read yields an
            // empty string.
            return Encoding.ASCII.GetString(buffer, 0, length);
        }

        #region DelphiOrderConfirmationCore Members

        public override void Initialize(OrderConfirmationDisplaySettings settings)
        {
            _settings = settings;

            _client = new TcpClient
                      {
                          ReceiveTimeout = ReceiveTimeout,
                          SendTimeout = SendTimeout
                      };
            DiagnosticName = $"{"DelphiOrderConfirmationDisplay"} - {settings.IpAddress}:{settings.IpPort}";
        }

        public override bool IsInitialized()
        {
            // Reports true whether or not Initialize has run.
            return true;
        }

        public override void Open()
        {
            lock (_lockObject)
            {
                OpenInternal();
            }
        }

        private void OpenInternal()
        {
            // Connected reflects only the last socket operation, so a link that dropped silently
            // is found when a write fails, which SendData handles by reconnecting.
            if (_client == null || !_client.Connected)
            {
                // Discards any stale stream and client so the connect below uses a fresh client.
                CloseInternal();
                try
                {
                    // Socket errors and the 500 ms connect timeout are both rewrapped, so callers
                    // see only OrderConfirmationDisplayException.
                    SocketHelper.Connect(_client, _settings.GetIpAddress(), _settings.IpPort, ConnectTimeout);
                }
                catch (SocketException exception)
                {
                    throw new OrderConfirmationDisplayException(exception);
                }
                catch (TimeoutException exception)
                {
                    throw new OrderConfirmationDisplayException(exception);
                }
                // The stream is taken only after the connect succeeds. Send and the reply reads
                // depend on it.
                _clientStream = _client.GetStream();
                LogDiagnostic("Connected");
            }
            else
            {
                LogDiagnostic("Already connected");
            }
        }

        private void Send(byte[] data)
        {
            LogDiagnostic("Sending " + data.Length + " bytes to Order Confirmation Device");

            _clientStream.Write(data, 0, data.Length);

            LogDiagnostic("Sent to display");
        }

        public override void SendData(byte[] data, bool now)
        {
            lock (_lockObject)
            {
                if (now)
                {
                    // Ensures a connection exists before the first write.
                    OpenInternal();

                    bool success = false;
                    bool retried = false;
                    // If the first write throws an IOException, retried becomes true and the
                    // connection is rebuilt. If the second write also fails, the connection is
                    // closed and the error is thrown wrapped, so there are at most two attempts.
                    do
                    {
                        try
                        {
                            Send(data);
                            success = true;
                        }
                        catch (IOException exception)
                        {
                            if (retried)
                            {
                                CloseInternal();
                                throw new OrderConfirmationDisplayException(exception);
                            }
                            LogDiagnostic("Write failed, retrying:  " + exception.Message);
                            retried = true;
                            CloseInternal();
                            OpenInternal();
                        }
                    }
                    while (!success);

                    return;
                }

                // When not sending now, non-empty data is passed to WriteToBuffer and empty arrays
                // are dropped.
                if (data.Length != 0)
                {
                    LogDiagnostic("Buffering " + data.Length + " bytes");
                    WriteToBuffer(data);
                }
            }
        }

        #endregion
    }
}
