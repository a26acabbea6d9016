/*
 * Sends request text as an HTTP POST to a device addressed by IP and port, with one HttpClient per
 * instance. The timeout comes from configuration, and headers set once apply to every later post.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Syrator.Hardware.PaymentDevice.WelvaVio.Utility;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Http
{
    internal class HttpClientService : IHttpClientService
    {
        private readonly HttpClient _httpClient;
        private readonly int _httpClientTimeOut;
        public string DeviceIP { get; set; }
        public string Port { get; set; }

        public string Endpoint
        {
            get
            {
                return $"http://{DeviceIP}:{Port}/";
            }
        }

        public HttpClientService()
        {
            _httpClient = new HttpClient();
            // The value is taken as milliseconds, so 30000 means 30 seconds. A missing key
            // converts to 0 and keeps HttpClient's default timeout, while non-numeric text throws
            // FormatException.
            _httpClientTimeOut = Convert.ToInt32(BraraVoConfig.Instance.GetValue("TimeOut.HttpClient"));
            if (_httpClientTimeOut > 0)
            {
                _httpClient.Timeout = TimeSpan.FromMilliseconds(_httpClientTimeOut);
            }
        }

        /// <summary>
        /// Headers are added to the client's defaults rather than replaced, and they stay on every
        /// later request.
        /// </summary>
        public void SetHeaders(IDictionary<string, string> headers)
        {
            foreach (var header in headers)
            {
                _httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
            }
        }

        public async Task<HttpResponseMessage> PostAsync(string request)
        {
            try
            {
                return await _httpClient.PostAsync(Endpoint, new StringContent(request));
            }
            catch (Exception)
            {
                throw;
            }
        }

        ~HttpClientService()
        {
            _httpClient.Dispose();
        }
    }
}
