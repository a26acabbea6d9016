using PrimS.Telnet;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Syrator.Hardware
{
    /// <summary>
    ///     Connector class that handle all communication to the OCD, parse various packet protocol and send the designated data to the connected OCD device.
    /// </summary>
    public class OcdConnector
    {
        /// <summary>
        ///     TimeOut value when trying to receive data from remote device
        /// </summary>
        private const int RECEIVE_TIMEOUT_MILLISECONDS = 2000;
        /// <summary>
        ///     TimeOut value when trying to send data to remote device
        /// </summary>
        private const int SEND_TIMEOUT_MILLISECONDS = 2000;

        public void ConnectAndSendData(TcpClient client, IPAddress ipAddress, int port, byte[] data)
        {
            // Data is written only when the client was not yet connected; an already connected
            // client sends nothing.
            if (!client.Connected)
            {
                try
                {
                    // Connects synchronously through the underlying socket, so the client's send
                    // and receive timeouts do not bound the connect itself.
                    client.Client.Connect(ipAddress, port);
                }
                catch (SocketException)
                {
                    // A refused or unreachable display drops the data silently; callers get no
                    // signal that nothing was sent.
                    return;
                }
                catch (TimeoutException)
                {
                    return;
                }

                // Disposing the stream here closes the connection, so each call carries exactly
                // one payload.
                using (NetworkStream networkStream = client.GetStream())
                {
                    networkStream.Write(data, 0, data.Length);
                    networkStream.Close();
                }
            }
        }

        /// <summary>
        ///     Convert string data to an ASCII byte array
        /// </summary>
        /// <param name="text">Data to convert</param>
        /// <returns>Converted byte array</returns>
        private byte[] GetBytes(string text)
        {
            // Null or empty text becomes a zero-length payload, so a connection is still opened
            // and nothing is written.
            if (string.IsNullOrEmpty(text)) return new byte[0];

            // Characters outside ASCII are replaced during encoding, so the display only ever
            // receives 7-bit bytes.
            return Encoding.ASCII.GetBytes(text);
        }

        /// <summary>
        ///     Send data using TCP/IP protocol
        /// </summary>
        /// <param name="data">Data to be sent</param>
        public void SendDataTcp(string data, string ipAddress, int port)
        {
            // Whitespace is trimmed before parsing; a malformed or null address throws here,
            // before any connection is tried.
            SendDataTcp(GetBytes(data), IPAddress.Parse(ipAddress.Trim()), port);
        }

        /// <summary>
        ///     Overload for SendDatatcp to received converted byte array data
        /// </summary>
        /// <param name="data">Data to be sent</param>
        private void SendDataTcp(byte[] data, IPAddress ipAddress, int port)
        {
            //Open Connection to remote device.
            TcpClient client = new TcpClient
            {
                NoDelay = true,
                ReceiveTimeout = RECEIVE_TIMEOUT_MILLISECONDS,
                SendTimeout = SEND_TIMEOUT_MILLISECONDS,
            };
            // Ensures the client and its socket are released even when the connect fails.
            using (TcpClient tcpClient = client)
            {
                ConnectAndSendData(tcpClient, ipAddress, port, data);
            }
        }

        /// <summary>
        /// Returns at once; the send runs on a background task and every failure, including connect
        /// errors, is swallowed.
        /// </summary>
        public void SendDataTelnet(string data, string ipAddress, int port)
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    using (Client c = new Client(ipAddress, port, new System.Threading.CancellationToken()))
                    {
                        if (c.IsConnected)
                        {
                            c.WriteLine(data);
                            // Waits up to 4 seconds for the device's reply, which is read and then
                            // discarded.
                            var result = c.ReadAsync(new TimeSpan(0, 0, 4)).Result;
                        }
                    }
                }
                catch
                {
                }
            });
        }
    }
}
