/*
 * Posts an XML string to a URL over HTTP and returns the response body, or null when the call
 * times out or throws. A static lock lets only one request run at a time across all instances, so
 * a second caller waits until the first finishes or times out. The HTTP work runs on a thread-pool
 * task while the calling thread waits up to the given timeout in milliseconds. Errors are logged
 * with the order ID through a logger built from the supplied ILogger.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public class FakePayNetworkClient : IFakePayNetworkClient, IDisposable
    {
        private readonly IFakePayLogger _freedomPayLogger;
        /// <summary>
        /// ReadWriteTimeout is in milliseconds, so 250000 limits each stream read or write to 250
        /// seconds.
        /// </summary>
        private const int _receiveTimeout = 250000; // 250 seconds

        public FakePayNetworkClient(ILogger logger)
        {
            _freedomPayLogger = new FakePayLogger(logger);
        }

        /// <summary>
        /// Static, so the lock is shared by every instance in the process.
        /// </summary>
        private static readonly object _freedomPayRequestLock = new object();

        public string SendRequest(string requestXML, string destinationUrl, out long elapsedMilliseconds, int freedomPaySyratorTimeout, string orderId)
        {
            // An out parameter must be assigned before the method returns.
            elapsedMilliseconds = -1;
            var responseString = string.Empty;

            try
            {
                lock (_freedomPayRequestLock)
                {
                    HttpWebRequest pendingRequest = null;
                    var task = Task.Run(() =>
                    {
                        string response = string.Empty;
                        var httpRequest = (HttpWebRequest)WebRequest.Create(destinationUrl);
                        // Stored so the waiting thread can abort the request on timeout; it may
                        // still be null if the task hasn't reached this line yet.
                        pendingRequest = httpRequest;

                        // ContentLength is taken from this same byte array, so the declared length
                        // matches what is written.
                        byte[] byteData = Encoding.ASCII.GetBytes(requestXML);
                        httpRequest.ContentType = "text/xml; encoding='utf-8'";
                        httpRequest.ContentLength = byteData.Length;
                        httpRequest.Method = "POST";
                        httpRequest.ReadWriteTimeout = _receiveTimeout;
                        // Overall request timeout matches the caller's limit used for the task wait below.
                        httpRequest.Timeout = freedomPaySyratorTimeout;
                        httpRequest.ServicePoint.Expect100Continue = false;

                        var requestStream = httpRequest.GetRequestStream();
                        requestStream.Write(byteData, 0, byteData.Length);
                        requestStream.Close();

                        using (var httpResponse = (HttpWebResponse)httpRequest.GetResponse())
                        {
                            // A non-200 status that doesn't throw leaves the empty string; errors
                            // thrown inside the task reach the waiting thread through Wait and end
                            // in the catch below.
                            if (httpResponse.StatusCode == HttpStatusCode.OK)
                            {
                                response = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                            }
                        }

                        return response;
                    });

                    // On timeout the background request is aborted; the lock is released and
                    // the caller gets null.
                    if (task.Wait(TimeSpan.FromMilliseconds(freedomPaySyratorTimeout)))
                    {
                        responseString = task.Result;
                    }
                    else
                    {
                        pendingRequest?.Abort();
                        responseString = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one raised inside the task, is logged with the order ID
                // and turns into a null result.
                _freedomPayLogger.LogError(orderId, "FreedomPay error in FakePayNetworkClient", ex);
                responseString = null;
            }

            return responseString;
        }

        public void Dispose()
        {
        }
    }
}
