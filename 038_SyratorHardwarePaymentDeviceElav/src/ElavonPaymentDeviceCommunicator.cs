using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;

    /// <summary>
    /// Defines the Elavon communicator.
    /// </summary>
    internal class ElavonPaymentDeviceCommunicator : IElavonPaymentDeviceCommunicator
    {
        /// <summary>
        /// Defines the Connect timeout
        /// </summary>
        private const int CONNECT_TIMEOUT = 3000;

        /// <summary>
        /// Defines the Inquiry timeout
        /// </summary>
        private const int INQUIRY_TIMEOUT = 10000;

        /// <summary>
        /// Defines the read timeout, the longest time to wait for the device to respond.
        /// </summary>
        private const int READ_TIMEOUT = 80000;

        /// <summary>
        /// Defines the contract that delivers logs.
        /// </summary>
        private readonly IElavonLogger elavonLogger;

        /// <summary>
        /// Defines the contract that is responsible for serialization/deserialization.
        /// </summary>
        private readonly IElavonSerializer elavonSerializer;

        /// <summary>
        /// Defines the end point.
        /// </summary>
        private readonly IPEndPoint endPoint;

        /// <summary>
        /// Defines the response handler.
        /// </summary>
        private readonly IElavonResponseHandler elavonResponseHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="ElavonPaymentDeviceCommunicator"/> class.
        /// </summary>
        /// <param name="address">The address<see cref="string"/>.</param>
        /// <param name="port">The port<see cref="int"/>.</param>
        /// <param name="elavonLogger">The elavonLogger<see cref="IElavonLogger"/>.</param>
        public ElavonPaymentDeviceCommunicator(string address, int port, IElavonLogger elavonLogger)
        {
            // Parses the address as a literal IP address with no DNS lookup, so an invalid string
            // throws here.
            this.elavonLogger = elavonLogger;
            this.elavonSerializer = new ElavonSerializer();
            this.elavonResponseHandler = new ElavonResponseHandler(this.elavonSerializer);
            this.endPoint = new IPEndPoint(IPAddress.Parse(address), port);
        }

        #region withserializer

        /// <summary>
        /// The BeginTcpConnection.
        /// </summary>
        /// <param name="tcpClient">The tcp client.</param>
        private void BeginTcpConnection(TcpClient tcpClient)
        {
            // Waits at most CONNECT_TIMEOUT ms for the connection. The connect attempt itself is
            // not cancelled, and disposing the TcpClient closes the socket.
            IAsyncResult connectResult = tcpClient.BeginConnect(this.endPoint.Address, this.endPoint.Port, null, null);
            if (!connectResult.AsyncWaitHandle.WaitOne(ElavonPaymentDeviceCommunicator.CONNECT_TIMEOUT))
            {
                throw new TimeoutException();
            }

            tcpClient.EndConnect(connectResult);
        }

        /// <summary>
        /// Send request to payment device and returns response.
        /// </summary>
        /// <param name="requestString">The requestString<see cref="string"/>.</param>
        /// <param name="expectedResponseTypes">The expectedResponseType.</param>
        /// <param name="needInquiryForTimeout">The needInquiryForTimeout<see cref="bool"/>.</param>
        /// <returns>The response.</returns>
        public List<BaseElavonRequestResponse> GetResponseFromPaymentDevice(string orderId, string requestString, string[] expectedResponseTypes, ref bool needInquiryForTimeout)
        {
            // Variable to store the response
            String responseString = string.Empty;

            var dataObjects = this.elavonSerializer.Deserialize(requestString);
            // The request's transaction reference number is passed to the response handler. It is
            // null if the request deserializes to nothing.
            int? transactionReferenceNumber = dataObjects.FirstOrDefault()?.TransactionReferenceNumber;

            // List to return
            List<BaseElavonRequestResponse> returnList = new List<BaseElavonRequestResponse>();

            try
            {
                using (TcpClient tcpClient = new TcpClient())
                {
                    // One stopwatch, started before connecting, bounds connect, write and read
                    // together within READ_TIMEOUT.
                    var stopwatch = Stopwatch.StartNew();

                    BeginTcpConnection(tcpClient);

                    using (Stream networkStream = tcpClient.GetStream())
                    {
                        this.elavonLogger.LogInformation(orderId, "Request: " + Environment.NewLine + requestString);

                        // This code sends the string to the device.
                        byte[] writeBuffer = Encoding.ASCII.GetBytes(requestString);

                        // The default MTU value for most of the networks is 1500 bytes
                        // Create a buffer to read a chunk of bytes from the Elavon Device.
                        var readBuffer = new Byte[512 * 100];

                        // The code collects all the bytes sent by the device.
                        // By default ReadTimeout is InfiniteTimeout, so without a timeout the code
                        // would wait forever if the device does not respond.
                        networkStream.WriteTimeout = TimeLeft(READ_TIMEOUT, stopwatch);
                        // The request is encoded as ASCII, but responses are decoded as code page
                        // 1252.
                        networkStream.Write(writeBuffer, 0, writeBuffer.Length);

                        using (MemoryStream memStream = new MemoryStream())
                        {
                            // Read time is whatever remains of the 80 s budget after connecting
                            // and writing. For example, 2,500 ms spent gives 77,500 ms, and the
                            // value is never less than 1 ms.
                            networkStream.ReadTimeout = TimeLeft(READ_TIMEOUT, stopwatch);

                            // Read one chunk from the stream
                            int bytesRead;
                            // Reads until the handler reports a complete response or the device
                            // closes the connection.
                            while ((bytesRead = networkStream.Read(readBuffer, 0, readBuffer.Length)) > 0)
                            {
                                // Store the bytes read into the memory stream
                                memStream.Write(readBuffer, 0, bytesRead);

                                // Attempt to convert the incoming byte array to a complete message
                                responseString = Encoding.GetEncoding(1252).GetString(memStream.ToArray());

                                // The whole buffer is decoded again after each chunk because a
                                // message can arrive split across reads. The handler may set
                                // needInquiryForTimeout.
                                if (this.elavonResponseHandler.IsResponseComplete(expectedResponseTypes, responseString, stopwatch, networkStream, transactionReferenceNumber, ref needInquiryForTimeout))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (SocketException socketException)
            {
                this.elavonLogger.LogInformation(orderId, "network error", socketException);
                // Network errors return an empty list and leave needInquiryForTimeout unchanged.
                return returnList;
            }
            catch (IOException ioException)
            {
                // A read or write timeout marks the transaction for inquiry. Whatever partial
                // response was received is still deserialized below.
                needInquiryForTimeout = true;
                this.elavonLogger.LogInformation(orderId, "timeout error", ioException);
            }

            this.elavonLogger.LogInformation(orderId, "Response: " + Environment.NewLine + responseString);
            return this.elavonSerializer.Deserialize(responseString);
        }

        /// <summary>
        /// Send the cancel request.
        /// </summary>
        /// <param name="requestString">The requestString<see cref="string"/>.</param>
        public void SendCancelRequest(string orderId, string requestString)
        {
            try
            {
                this.elavonLogger.LogInformation(orderId, "cancel request: " + Environment.NewLine + requestString);

                // Variable to store the response
                String responseString = string.Empty;

                using (TcpClient tcpClient = new TcpClient())
                {
                    this.BeginTcpConnection(tcpClient);

                    using (Stream networkStream = tcpClient.GetStream())
                    {
                        // This code sends the string to the device.
                        byte[] writeBuffer = Encoding.ASCII.GetBytes(requestString);

                        // Cancel uses a fixed 10 s limit for each operation instead of the shared
                        // budget.
                        networkStream.WriteTimeout = INQUIRY_TIMEOUT;
                        networkStream.Write(writeBuffer, 0, writeBuffer.Length);

                        using (MemoryStream memStream = new MemoryStream())
                        {
                            // The default MTU value for most of the networks is 1500 bytes
                            // Create a buffer to read a chunk of bytes from the Elavon Device.
                            var readBuffer = new Byte[512 * 100];

                            // By default ReadTimeout is InfiniteTimeout.
                            networkStream.ReadTimeout = INQUIRY_TIMEOUT;

                            // Read one chunk from the stream
                            int bytesRead = networkStream.Read(readBuffer, 0, readBuffer.Length);
                            // Only one chunk is read. The cancel response is logged but never
                            // parsed.
                            if (bytesRead > 0)
                            {
                                // Store the bytes read into the memory stream
                                memStream.Write(readBuffer, 0, bytesRead);

                                // Attempt to convert the incoming byte array to a complete message
                                responseString = Encoding.GetEncoding(1252).GetString(memStream.ToArray());
                            }

                            this.elavonLogger.LogInformation(orderId, "cancel response: " + Environment.NewLine + responseString);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure is logged and swallowed, so a cancel never throws to the caller.
                this.elavonLogger.LogError(orderId, "failed to send cancel message", exception);
            }
        }

        private int TimeLeft(int fullTimeMilliseconds, Stopwatch sw)
        {
            // Clamped to at least 1 ms, because 0 would mean an infinite stream timeout and a
            // negative value would throw.
            return Math.Max(fullTimeMilliseconds - (int)sw.ElapsedMilliseconds, 1);
        }
        #endregion
    }
}
