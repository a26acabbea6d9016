/*
 * Opens one TLS-wrapped TCP connection to the gift card processor and carries out a single
 * request/response exchange over it. The constructor connects and authenticates. Socket, TLS and
 * I/O failures are turned into CardProcessorCommunicationException after whatever was opened is
 * released. MakeRequest writes the serialized request, then reads a two-byte length prefix and the
 * rest of the message into a shared buffer that Read enlarges when needed. Dispose releases the
 * stream before the client and nulls each field, so a second call does nothing.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using Syrator.Credit;
using Syrator.Gift.Svs.Data;
using Syrator.Gift.Svs.Messages;

namespace Syrator.Gift.Svs
{
    internal class Connection : IDisposable
    {
        private const int DefaultBufferSize = 1024;
        /// <summary>
        /// Milliseconds. Used for the socket send and receive timeouts and as the total time
        /// allowed for reading one response.
        /// </summary>
        internal const int Timeout = 30000;

        /// <summary>
        /// Receive buffer shared by every Read call. It grows to the largest byteCount requested
        /// and never shrinks.
        /// </summary>
        private byte[] _buffer;
        private TcpClient _client;
        private SslStream _stream;

        internal Connection(string host, int port)
        {
            _buffer = new byte[DefaultBufferSize];

            _client = new TcpClient
                          {
                              NoDelay = true, ReceiveTimeout = Timeout, SendTimeout = Timeout
                          };

            // Connect to server.
            try
            {
                _client.Connect(host, port);
            }

            catch (SocketException e)
            {
                // The constructor is failing, so no caller will get an object to Dispose; the
                // client has to be closed here.
                _client.Close(); 
                _client = null;
                throw new CardProcessorCommunicationException(e.Message);
            }

            // Wrap the SSL stream around the socket stream.
            _stream = new SslStream(_client.GetStream());

            try
            {
                // Uses host as the target name, so the server certificate is checked against that
                // name with the default validation. A failure surfaces as AuthenticationException
                // or IOException, and both paths release the stream and the client.
                _stream.AuthenticateAsClient(host);
            }

            catch (AuthenticationException e)
            {
                _stream.Dispose();
                _stream = null;
                _client.Close(); 
                _client = null;
                throw new CardProcessorCommunicationException(e.Message);
            }

            catch (IOException e)
            {
                _stream.Dispose();
                _stream = null;
                _client.Close();
                _client = null;
                throw new CardProcessorCommunicationException(e.Message);
            }
        }

        public void Dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }

            if (_client != null)
            {
                _client.Close();
                _client = null;
            }
        }

        internal TResponse MakeRequest<TResponse>(Request request)
            where TResponse : Response, new()
        {
            MessageData messageData = new MessageData();
            request.Write(messageData);

            try
            {
                // The request is fully written and flushed before the clock starts, so only the
                // wait for the reply counts against the read budget.
                _stream.Write(messageData.Buffer, 0, messageData.Length);
                _stream.Flush();
                int start = Environment.TickCount;

                // Read the length of the transaction
                Read(2, Timeout);

                // Next read the rest of the transaction
                ushort lengthFiled = MessageData.ReadLength(_buffer);
                // The length field is treated as counting its own two bytes, so a value of 50
                // leaves 48 bytes to read. This read gets only what remains of the 30000 ms
                // budget, for example 28800 ms after 1200 ms were spent. It fills the buffer from
                // offset 0, over the length bytes.
                Read(lengthFiled - 2, Timeout - (Environment.TickCount - start));
            }

            catch (IOException e)
            {
                throw new CardProcessorCommunicationException(e.Message);
            }

            // Parsing sits outside the try, so exceptions thrown by response.Read propagate
            // unchanged rather than as CardProcessorCommunicationException.
            messageData = new MessageData(_buffer);

            TResponse response = new TResponse();
            response.Read(messageData);
            return response;
        }

        private void Read(int byteCount, int timeout)
        {
            if (byteCount > _buffer.Length)
            {
                _buffer = new byte[byteCount];
            }

            int start = Environment.TickCount;
            int n = 0;

            do
            {
                // Stream.Read can return fewer bytes than requested, so the count accumulates and
                // each call continues at offset n until byteCount is reached.
                n += _stream.Read(_buffer, n, byteCount - n);

                // If we read all the bytes return
                if (n == byteCount)
                {
                    return;
                }

                // Check if we have timed out, Environment.TickCount can return negative values, but this logic still works
                if (Environment.TickCount - start > timeout)
                {
                    throw new CardProcessorCommunicationException("Read timeout");
                }
            }
            while (true);
        }
    }
}
