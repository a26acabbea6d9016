using System;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Responsible for encapsulating the logic used by the Manual Credit Device Service to make payment requests against Freedom Pay Trade Credit device(s).
    /// </summary>
    public class FreedomPayNetworkClient : IFreedomPayNetworkClient, IDisposable
    {
        /// <summary>
        /// Read/write timeout of 250000 ms for the HTTP streams; the caller's timeout is applied
        /// separately by waiting on the task.
        /// </summary>
        private const int _receiveTimeout = 250000;
        private readonly IFreedomPayLogger _freedomPayLogger;
        /// <summary>
        /// Static, so every client instance in the process sends one request at a time.
        /// </summary>
        private static readonly object _freedomPayRequestLock = new object();

        /// <summary>
        /// Instantiates an instance of <see cref="FreedomPayNetworkClient" /> for the Freedom Pay network client.
        /// </summary>
        /// <param name="logger">Supplied to capture error messages that may occur when communicating with Freedom Pay.</param>
        public FreedomPayNetworkClient(ILogger logger)
        {
            _freedomPayLogger = new FreedomPayLogger(logger);
        }

        /// <summary>
        /// Sends a request to the gateway using HttpWebRequest instead of socket.
        /// </summary>
        /// <param name="requestXML">The fully constructed XML request to transmit.</param>
        /// <param name="destinationUrl">The FreedomPay address.</param>
        /// <param name="elapsedMilliseconds">Output - always -1.</param>
        /// <param name="freedomPaySyratorTimeout"> The Syrator given timeout </param>
        /// <param name="orderId"> The Syrator order ID </param>
        /// <returns>The raw XML response string from Freedom Pay.</returns>
        public string SendRequest(string requestXML, string destinationUrl, out long elapsedMilliseconds, int freedomPaySyratorTimeout, string orderId)
        {
            // Never measured; it is always returned as -1.
            elapsedMilliseconds = -1;
            var responseMessage = string.Empty;

            try
            {
                // The lock is held for the whole wait, so a slow gateway delays every other
                // request until the caller's timeout runs out.
                lock (_freedomPayRequestLock)
                {
                    HttpWebRequest pendingRequest = null;
                    var responseTask = Task.Run(() =>
                    {
                        var httpResponseMessage = string.Empty;
                        var webReq = (HttpWebRequest)WebRequest.Create(destinationUrl);
                        pendingRequest = webReq;
                        // Encoded as ASCII, so any non-ASCII character in the XML goes out as '?'.
                        var buffer = Encoding.ASCII.GetBytes(requestXML);

                        webReq.ContentType = "text/xml; encoding='utf-8'";
                        webReq.ContentLength = buffer.Length;
                        webReq.Method = "POST";
                        webReq.ReadWriteTimeout = _receiveTimeout;
                        // Overall request timeout matches the caller's timeout used for the task wait below.
                        webReq.Timeout = freedomPaySyratorTimeout;
                        // Sends the body straight away without waiting for a 100-Continue reply.
                        webReq.ServicePoint.Expect100Continue = false;

                        var newStream = webReq.GetRequestStream();
                        newStream.Write(buffer, 0, buffer.Length);
                        newStream.Close();

                        using (var httpResponse = (HttpWebResponse)webReq.GetResponse())
                        {
                            // A non-OK status that does not throw leaves the response as an empty
                            // string.
                            if (httpResponse.StatusCode == HttpStatusCode.OK)
                            {
                                httpResponseMessage = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                            }
                        }

                        return httpResponseMessage;
                    });

                    // If the timeout passes, the request is aborted and its
                    // result is dropped.
                    if (responseTask.Wait(TimeSpan.FromMilliseconds(freedomPaySyratorTimeout)))
                    {
                        responseMessage = responseTask.Result;
                    }
                    else
                    {
                        // Null marks a timeout, as distinct from the empty string returned for a
                        // non-OK reply or a thrown error.
                        pendingRequest?.Abort();
                        responseMessage = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and the caller gets an empty string.
                _freedomPayLogger.LogError(orderId, $"FreedomPay error in {nameof(FreedomPayNetworkClient)}", ex);
            }

            return responseMessage;
        }

        /// <summary>
        /// Provides for cleanup of resources, placeholder from the IDisposable interface.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
