/*
 * Sends one HTTP request with a UTF-8 JSON body to a fixed host and port, with the endpoint and
 * verb chosen per call, and returns the response text. Any exception is logged and yields an empty
 * string, including error statuses, which GetResponse raises as WebException; a success status
 * other than 200 also yields an empty string.
 */
using Syrator.Hardware.Kitchen.Interfaces.External;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Text;

namespace Syrator.Hardware.External.Handlers
{
    public class DirectHTTPHandler : IDirectHTTPHandler
    {
        private readonly string _ipAddress;
        private readonly ushort _port;
        private readonly ILogger _logger;

        public DirectHTTPHandler(string ipAddress, ushort port, ILogger logger)
        {
            _ipAddress = ipAddress;
            _port = port;
            _logger = logger;
        }

        public string SendDirectRequest(string request, string endpoint, string httpVerb)
        {
            var sResponse = System.String.Empty;

            try
            {
                string url = $"http://{_ipAddress}:{_port}/{endpoint}";
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);

                // The body is UTF-8-encoded, and ContentLength equals the encoded byte count.
                byte[] requestBytes = System.Text.Encoding.UTF8.GetBytes(request);

                httpRequest.ContentType = "application/json; encoding='utf-8'";
                httpRequest.ContentLength = requestBytes.Length;
                httpRequest.Method = httpVerb;
                // ReadWriteTimeout limits each stream read or write to 60 seconds, while a Timeout
                // of -1 lets GetRequestStream and GetResponse wait without limit.
                httpRequest.ReadWriteTimeout = 60000;
                httpRequest.Timeout = -1;

                System.IO.Stream requestStream = httpRequest.GetRequestStream();
                requestStream.Write(requestBytes, 0, requestBytes.Length);
                requestStream.Close();

                using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
                {
                    // Callers cannot tell an empty 200 body from a failure, since both return an
                    // empty string.
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        System.IO.StreamReader sr =
                              new System.IO.StreamReader(httpResponse.GetResponseStream());

                        sResponse = sr.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"ZENMEREX - PATCH call has failed. Endpoint: {endpoint}");
            }

            return sResponse;
        }
    }
}
