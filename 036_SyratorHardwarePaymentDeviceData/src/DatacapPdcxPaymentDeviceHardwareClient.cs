/*
 * Wraps a COM payment-processing control created from its class ID: it sets the control's timeouts
 * and server, sends XML transaction requests to it as strings, and parses the XML replies. Each
 * request and reply is logged. Initialize must run before CancelRequest or SendRequest, because it
 * creates the shared late-bound instance that both methods call.
 */
using System;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.DatacapPdcx
{
    internal class DatacapPdcxPaymentDeviceHardwareClient
        : Core.PaymentDeviceHardwareClient
    {
        private static readonly Guid _dsiPdcxClassId = new Guid("FE259019-004C-41BE-9697-66BDF3FF27A8");
        private const short _processControl = 1;
        private const short _connectTimeout = 5;
        private const short _responseTimeout = 60;
        private dynamic _dsiPDCX;

        public DatacapPdcxPaymentDeviceHardwareClient(ILogger logger)
            : base(logger)
        {
        }

        internal void CancelRequest()
        {
            _dsiPDCX.CancelRequest();
        }

        internal XDocument Initialize(string hostname)
        {
            // Members are bound at runtime through dynamic, so a call that does not match the COM
            // object fails only when it executes.
            _dsiPDCX = Activator.CreateInstance(Type.GetTypeFromCLSID(_dsiPdcxClassId));

            _dsiPDCX.SetConnectTimeout(_connectTimeout);
            _dsiPDCX.SetResponseTimeout(_responseTimeout);

            dynamic responseString = _dsiPDCX.ServerIPConfig(hostname, _processControl);

            // XDocument.Parse throws on malformed text, so a reply that is not XML surfaces here
            // as an exception.
            return XDocument.Parse(responseString);
        }

        internal XDocument SendRequest(XDocument document)
        {
            LogInformation(document);

            dynamic responseString = _dsiPDCX.ProcessTransaction(document.ToString(), _processControl, null, null);

            var doc = XDocument.Parse(responseString);

            LogInformation(doc);

            return doc;
        }
    }
}
