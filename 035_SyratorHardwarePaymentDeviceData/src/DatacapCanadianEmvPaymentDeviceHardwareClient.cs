/*
 * Wraps a COM component created from a fixed class ID and exchanges XML text with it. Initialize
 * must run first, because the late-bound field stays null until then. SendRequest logs the
 * request, passes its string form to ProcessTransaction, then parses and logs the reply.
 */
using System;
using System.Xml.Linq;
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.DatacapCanadianEmv
{
    internal class DatacapCanadianEmvPaymentDeviceHardwareClient : PaymentDeviceHardwareClient
    {
        private dynamic _dsiEmvClientX;

        public DatacapCanadianEmvPaymentDeviceHardwareClient(ILogger logger)
            : base(logger)
        {
        }

        internal void Initialize()
        {
            _dsiEmvClientX = Activator.CreateInstance(Type.GetTypeFromCLSID(_dsiEmvClientXClassId));
        }

        internal XDocument SendRequest(XDocument document)
        {
            LogInformation(document);

            // Because the call is late-bound through dynamic, a missing method or wrong argument
            // type fails only at runtime.
            var input = _dsiEmvClientX.ProcessTransaction(document.ToString());
            dynamic output = XDocument.Parse(input);
            LogInformation(output);
            return output;
        }

        private static readonly Guid _dsiEmvClientXClassId = new Guid("CCFB8AFA-F40A-455A-A476-0161435050D5");
    }
}
