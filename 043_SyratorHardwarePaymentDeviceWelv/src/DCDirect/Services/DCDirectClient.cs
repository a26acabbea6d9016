/*
 * Posts a request string to the device over HTTP and waits a bounded time for the reply. The
 * constructor fixes the HTTP service and the wait limit. ProcessRequest admits one call at a time,
 * runs the post on a worker task and reports the time measured there. On timeout it returns a
 * made-up OK response carrying a timeout message and sets the out flag.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Resources;
using Syrator.Hardware.PaymentDevice.WelvaVio.Http;
using Syrator.Hardware.PaymentDevice.WelvaVio.Utility;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Services
{
    internal class DCDirectClient : IDCDirectClient
    {
        private readonly IHttpClientService _httpClient;
        private readonly ILogger _logger;
        private readonly int _syratorTimeout;
        /// <summary>
        /// Static, so every client instance shares it, and only one request at a time reaches the
        /// device through this class.
        /// </summary>
        private static readonly object _braravoRequestLock = new object();

        public DCDirectClient(
            string deviceIP, 
            string port,
            ILoggerFactory loggerFactory,
            IHttpClientService httpClient = default)
        {
            // Default wait of 310000 ms (310 seconds); a configured value of zero or less keeps
            // it.
            _syratorTimeout = 310000;
            _logger = loggerFactory.CreateLogger<DCDirectClient>();
            // An injected service is used as given, and the device address and port are then
            // ignored.
            _httpClient = httpClient ?? new HttpClientService { DeviceIP = deviceIP, Port = port };

            var syratorTimeout = Convert.ToInt32(BraraVoConfig.Instance.GetValue("TimeOut.Syrator"));
            if (syratorTimeout > 0)
            {
                _syratorTimeout = syratorTimeout;
            }
        }

        public HttpResponseMessage ProcessRequest(string reqStr, string reqName, out long elapsedMilliseconds, out bool syratorTimeoutOccurred)
        {
            HttpResponseMessage ret;
            elapsedMilliseconds = -1;
            syratorTimeoutOccurred = false;
            var sw = new Stopwatch();

            lock (_braravoRequestLock)
            {
                try
                {
                    var task = Task.Run(() => 
                    {
                        sw.Start();
                        ret = _httpClient.PostAsync(reqStr).Result;
                        sw.Stop();
                        return ret;
                    });

                    // Waiting does not cancel the post, so after a timeout the worker may still be
                    // running once the lock is released.
                    if(task.Wait(TimeSpan.FromMilliseconds(_syratorTimeout)))
                        ret = task.Result;
                    else
                    {
                        syratorTimeoutOccurred = true;
                        ret = new HttpResponseMessage
                        {
                            StatusCode = HttpStatusCode.OK,
                            Content = new StringContent(string.Format(Messages.SyratorTimeOut, reqName))
                        };
                        _logger.LogInformation(string.Format(Messages.SyratorTimeOut, reqName));
                    }
                }
                catch (AggregateException aex)
                {
                    // A failed post arrives wrapped here, since Wait and Result rethrow worker
                    // failures as AggregateException; the bare throw keeps the original stack.
                    _logger.LogError(aex.ToString(), $"Error in http(url: {_httpClient.Endpoint}) request for {reqName}, Error: AggregateException {aex}");
                    throw;
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex.ToString(), $"Error in http(url: {_httpClient.Endpoint}) request for {reqName}, Error: {ex}");
                    throw;
                }
            }

            elapsedMilliseconds = sw.ElapsedMilliseconds;
            return ret;
        }
    }
}
