/*
 * Talks to a paging server over a persistent TCP connection using single-line XML messages.
 * OpenInternal connects, reads a greeting, sends a Login and reads its reply synchronously, then
 * starts an asynchronous read loop in ReadCallback that deserializes each incoming chunk by its
 * element name and logs heartbeats and page statuses. SendPage reconnects if needed and writes a
 * PageRequest tagged with an increasing transaction id. The TcpClient in _client is shared by the
 * sending thread and the read callbacks, and CloseInternal resets it to null.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Pager
{
    public class LrsNetPagePagerTransmitter : PagerTransmitter, IPagerTransmitter
    {
        #region Constants and Fields
        private const int DefaultPort = 2700;
        /// <summary>
        /// Milliseconds; it also bounds the synchronous greeting and login reads in OpenInternal,
        /// which fail with IOException when it expires.
        /// </summary>
        private const int ReceiveTimeout = 1000;
        private const int SendTimeout = 500;

        private TcpClient _client;
        /// <summary>
        /// Next PageRequest id; it is post-incremented, so the first request carries id 0.
        /// </summary>
        private long _transactionId;
        #endregion

        public LrsNetPagePagerTransmitter(PagerSettings pagerSettings, ILogger<LrsNetPagePagerTransmitter> logger) 
            : base(pagerSettings, logger)
        {
        }

        #region Private Methods

        /// <summary>
        /// Returns at once when there is no client, so OpenInternal can call it before every
        /// connect; the stream is only fetched while connected because GetStream throws otherwise.
        /// </summary>
        private void CloseInternal()
        {
            if (_client == null)
            {
                return;
            }

            LogDiagnostic("Disconnecting");

            var stream = _client.Connected ? _client.GetStream() : null;
            if (stream != null)
            {
                stream.Close();
                stream = null;
            }

            _client.Close();
            _client = null;
        }

        /// <summary>
        /// Maps the XML element name to its serializable class; an unknown name gives null, which
        /// ProcessMessage logs and drops.
        /// </summary>
        private Type GetTypeForResponse(string messageName)
        {
            Type type = null;
            switch (messageName)
            {
                case "Heartbeat":
                    type = typeof(Heartbeat);
                    break;
                case "PageRequestStatus":
                    type = typeof(PageRequestStatus);
                    break;
                case "PfsButtonPress":
                    type = typeof(PfsButtonPress);
                    break;
            }

            return type;
        }

        #region Interface Implementation

        public void Initialize()
        {
            OpenInternal();
        }

        private void OpenInternal()
        {
            // A connected client is reused, so SendPage can call this before every page without
            // reconnecting.
            if (_client != null && _client.Connected)
            {
                LogDiagnostic("Already connected");
                return;
            }

            LogDiagnostic("Connecting");

            // Drops a stale, disconnected client before a new one is built.
            CloseInternal();

            // Parse the Pager Address
            var addressParts = PagerSettings.Address.Split(':');
            if (addressParts.Length == 0)
            {
                throw new PagerException("Invalid address format");
            }

            // Parse the IP Address
            if (!IPAddress.TryParse(addressParts[0], out var ipAddress))
            {
                throw new PagerException("Invalid IP Address");
            }

            // Parse the IP Port if one exists
            var port = DefaultPort;
            if (addressParts.Length == 2)
            {
                if (!int.TryParse(addressParts[1], out port))
                {
                    throw new PagerException("Invalid IP Port");
                }
            }

            var endPoint = new IPEndPoint(ipAddress, port);
            NetworkStream stream;
            byte[] buffer;

            try
            {
                // Create a new TcpClient
                _client = new TcpClient { NoDelay = true, ReceiveTimeout = ReceiveTimeout, SendTimeout = SendTimeout };

                // Connect to the host
                _client.Connect(endPoint);

                stream = _client.GetStream();

                // Setup the receive buffer
                buffer = new byte[_client.ReceiveBufferSize];

                // Read the connection string
                int bytesRead = stream.Read(buffer, 0, buffer.Length);
                LogDiagnostic(Encoding.ASCII.GetString(buffer, 0, bytesRead));

                // Subscribes to the Heartbeat, NetPage and Pfs services; the reply is read right
                // after, so it is consumed here and never reaches ProcessMessage.
                const string message = "<Login user=\"none\" services=\"Heartbeat;NetPage;Pfs\" />\r\n";
                WriteString(message);

                // Read the login response
                bytesRead = stream.Read(buffer, 0, buffer.Length);
                LogDiagnostic(Encoding.ASCII.GetString(buffer, 0, bytesRead));
            }
            catch (SocketException ex)
            {
                // Each failure closes the half-open client so the next call starts a fresh
                // connection.
                CloseInternal();
                throw new PagerException(ex);
            }
            catch (TimeoutException ex)
            {
                CloseInternal();
                throw new PagerException(ex);
            }
            catch (IOException ex)
            {
                CloseInternal();
                throw new PagerException(ex);
            }

            LogDiagnostic("Connected");

            // Setup reading the stream
            stream.BeginRead(buffer, 0, buffer.Length, ReadCallback, buffer);
        }

        private void ProcessHeartbeat(Heartbeat message)
        {
            LogDiagnostic("Heartbeat: Interval = " + message.Interval);            
        }

        /// <summary>
        /// Expects one whole XML element per read; the name is the text between the leading '&lt;'
        /// and the first space, e.g. "&lt;Heartbeat interval=\"30\" /&gt;" gives "Heartbeat". A
        /// message with no space makes Substring throw, which ReadCallback logs.
        /// </summary>
        private void ProcessMessage(string messageReceived)
        {
            // Parse out the message name
            var nameIndex = messageReceived.IndexOf(' ');
            var messageName = messageReceived.Substring(1, nameIndex - 1);

            // Get the message Type
            var messageType = GetTypeForResponse(messageName);
            if (messageType == null)
            {
                LogError("Received Unknown Message: " + messageName + " - " + messageReceived);
                return;
            }

            // Create a new serializer for the message type
            var serializer = new XmlSerializer(messageType);

            // Wrap the message in a text reader and deserialize to a message object
            var sr = new StringReader(messageReceived);
            XmlReader r = null;
            object message = null;

            try
            {
                r = XmlReader.Create(sr);
                message = serializer.Deserialize(r);
            }
            finally
            {
                sr.Dispose();
                r?.Close();
            }

            // Only heartbeats and page statuses are handled further; other deserialized messages
            // end here.
            if (message is Heartbeat heartbeat)
            {
                ProcessHeartbeat(heartbeat);
                return;
            }

            if (message is PageRequestStatus status)
            {
                ProcessPageRequestStatus(status);
            }
        }

        private void ProcessPageRequestStatus(PageRequestStatus message)
        {
            LogDiagnostic("PageRequestStatus: ID = " + message.Id + ", Return Value = " + message.Return);
        }

        /// <summary>
        /// Runs on a thread-pool thread for each completed read and re-arms the next read with the
        /// same buffer, passed as AsyncState. Any early return leaves no read pending, so incoming
        /// data is not read again until OpenInternal makes a new connection and starts a new loop.
        /// </summary>
        private void ReadCallback(IAsyncResult result)
        {
            if ((_client == null) || !_client.Connected)
            {
                return;
            }

            var bytesReceived = 0;
            var stream = _client.GetStream();
            var buffer = result.AsyncState as byte[];

            // Read the incoming data
            try
            {
                bytesReceived = stream.EndRead(result);
            }
            catch (Exception ex)
            {
                // If anything goes wrong we will just lose an incoming message
                LogError(ex.Message);
                return;
            }

            // Make sure our buffer is not screwed up
            if (bytesReceived == 0)
            {
                // Zero bytes means the server closed the connection.
                return;
            }

            // Convert the buffer to a string
            var messages = Encoding.ASCII.GetString(buffer, 0, bytesReceived);

            // Process the message
            try
            {
                // Parse failures are logged and the loop continues with the next read.
                ProcessMessage(messages);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }

            // Wait for another incoming message
            stream.BeginRead(buffer, 0, buffer.Length, ReadCallback, buffer);
        }

        /// <summary>
        /// Connection errors from OpenInternal surface as PagerException, but a failed write is
        /// only logged.
        /// </summary>
        public void SendPage(string pagerNumber, string pagerMessage)
        {
            OpenInternal();

            // A null or empty message selects a numeric page, otherwise a text page.
            var type = string.IsNullOrEmpty(pagerMessage) ? "Numeric" : "Text";

            // Escape keeps quotes, ampersands and angle brackets in the number or message from
            // breaking the attribute, e.g. a message "A&B" is sent as "A&amp;B".
            var message = "<PageRequest id=\"" + _transactionId++ + "\" pager=\"" + SecurityElement.Escape(pagerNumber) + ";" + type +
                    "\" system_id=\"1\" message=\"" + SecurityElement.Escape(pagerMessage) + "\" />\r\n";

            try
            {
                WriteString(message);
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
            }
        }

        /// <summary>
        /// ASCII encoding turns any non-ASCII character into '?'.
        /// </summary>
        private void WriteString(string data)
        {
            // Convert the message string to a Byte array to send to the server
            var bytes = Encoding.ASCII.GetBytes(data);
            _client.GetStream().Write(bytes, 0, bytes.Length);
        }
        #endregion
        #endregion
    }
}
