/*
 * Sends one request string to a Tender Retail terminal over TCP and returns the whole reply as
 * text. Initialize must run first, since SendRequest uses the host, port and terminal ID it
 * stores. Each SendRequest opens a new connection, writes the message in the TenderRetailConstants
 * code page, then reads until the terminal closes the socket.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    internal class TenderRetailMerchantConnectMultiPaymentDeviceHardwareClient : PaymentDeviceHardwareClient
    {
        private string _hostname;
        private ushort _port;
        private string _terminalId;
        private const ushort DefaultPort = 3858;
        private const int ReceiveTimeout = 250000;

        public string TerminalId
        {
            get { return _terminalId; }
        }

        public TenderRetailMerchantConnectMultiPaymentDeviceHardwareClient(ILogger logger) : base(logger)
        {
        }

        internal void Initialize(string hostname, ushort port, string terminalId)
        {
            _hostname = hostname;
            // A port of 0 selects DefaultPort, 3858.
            _port = port > 0 ? port : DefaultPort;
            _terminalId = terminalId;
        }

        public bool IsRequestSuccessful(string statusValue)
        {
            // Trims first, so padding around the status field doesn't matter; only these two
            // values count as success.
            return statusValue.Trim() == "1[49]" || statusValue.Trim() == "2[50]";
        }

        public string SendRequest(string message, bool secondaryPort = false)
        {
            var request = Encoding.GetEncoding(TenderRetailConstants.EnglishWindows1252).GetBytes(message);

            using (var client = new TcpClient(_hostname, _port))
            using (var stream = client.GetStream())
            {
                // ReadTimeout is in milliseconds, so each Read waits up to 250 seconds, and a
                // timeout throws IOException instead of ending the loop.
                stream.ReadTimeout = ReceiveTimeout;

                stream.Write(request, 0, request.Length);

                var buffer = new byte[2048];
                using (var ms = new MemoryStream())
                {
                    var bytesRead = stream.Read(buffer, 0, buffer.Length);
                    // Read returns 0 only once the terminal closes the connection, so the reply is
                    // complete only after that close.
                    while (bytesRead > 0)
                    {
                        ms.Write(buffer, 0, bytesRead);
                        bytesRead = stream.Read(buffer, 0, buffer.Length);
                    }

                    return Encoding.GetEncoding(TenderRetailConstants.EnglishWindows1252).GetString(ms.ToArray());
                }
            }
        }
    }
}
