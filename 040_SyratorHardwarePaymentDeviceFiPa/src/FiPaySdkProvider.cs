using SELVARA.Lib;
using Syrator.Hardware.PaymentDevice.FiPay.Errors;
using System;
using System.Diagnostics;

namespace Syrator.Hardware.PaymentDevice.FiPay
{
    public class FiPaySdkProvider : IFiPaySdkProvider, IDisposable
    {
        private int _port;
        private string _ipAddress;
        private bool _useSsl;
        private IPrivoZo _fiPayLib;
        private IFiPayRequestProcessor _requestProcessor;
        /// <summary>
        /// Seconds; multiplied by 1000 when polling.
        /// </summary>
        private const int ConnectTimeout = 10; // The timeout for the initial connect is defined in the sdk as 10, need to use same constant.
        private int _readTimeout;

        public FiPaySdkProvider()
        {
            _requestProcessor = new FiPayRequestProcessor();
        }

        public FiPaySdkProvider(IFiPayRequestProcessor requestProcessor = null)
        {
            _requestProcessor = requestProcessor ?? new FiPayRequestProcessor();
        }

        public void Dispose()
        {

        }

        public void Initialize(int port, string ipAddress, int timeout, bool useSsl = false)
        {
            _port = port;
            _ipAddress = ipAddress;
            // The value is in seconds, for example 30 becomes 40.
            _readTimeout = timeout + ConnectTimeout; // Add connect timeout to read timeout so that read timeout starts after connection
            _useSsl = useSsl;
        }

        public string SendRequest(string request)
        {
            // A new interface is created for every request.
            _fiPayLib = _requestProcessor.GetCommInterface(_port, _ipAddress, _useSsl);

            // check for sdk connected, if not return
            Func<bool> checkForSdkConnect = () =>
            {
                // An empty connected value means not connected yet.
                return _fiPayLib.Current_ISP_Connected != "";
            };

            var connectSw = Stopwatch.StartNew();
            if (_requestProcessor.HasCheckTimedOut(checkForSdkConnect, connectSw, ConnectTimeout * 1000))
            {
                throw new FiPayTimeoutException("FiPay not connected - connect attempt timed out");
            }
            connectSw.Stop();

            // sdk connected, send request and set up to process response
            if (!_fiPayLib.Send(request))
            {
                throw new FiPayException("Failed to send request to FiPay");
            }

            var resp = "";

            // check for data available, if not return
            Func<bool> checkForDataAvailable = () =>
            {
                return (_fiPayLib.DataAvailable != 0);
            };

            var readSw = Stopwatch.StartNew();
            // This stopwatch keeps running into the record loop below, so waiting for data and
            // reading all records share one read timeout.
            if (_requestProcessor.HasCheckTimedOut(checkForDataAvailable, readSw, _readTimeout * 1000))
            {
                throw new FiPayTimeoutException("FiPay error - read attempt timed out waiting for available data");
            }

            // data available, some responses can have multiple records and a delimiter, continue checking if we get a delimiter until timeout
            if (_fiPayLib.DataAvailable > 0)
            {
                // Reads until a record without one of these prefixes arrives, and resp keeps the
                // last record read; each Read inside the loop replaces the previous value.
                Func<bool> checkForSdkResp = () =>
                {
                    resp = _fiPayLib.Read();
                    // not end of all records, continue to check
                    return resp.StartsWith("101,") || resp.StartsWith("151,") || resp.StartsWith("107,");
                };

                if (_requestProcessor.HasCheckTimedOut(checkForSdkResp, readSw, _readTimeout * 1000))
                {
                    throw new FiPayTimeoutException("FiPay error - read attempt timed out");
                }
            }
            readSw.Stop();

            return resp;
        }
    }
}
