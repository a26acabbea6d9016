/*
 * HTTP client contract: exposes the device address, port and endpoint, accepts headers, and posts
 * a request string asynchronously.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Http
{
    public interface IHttpClientService
    {
        string DeviceIP { get; }
        string Port { get; }

        string Endpoint { get; }

        void SetHeaders(IDictionary<string, string> headers);
        Task<HttpResponseMessage> PostAsync(string request);
    }
}
