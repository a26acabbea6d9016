/*
 * Exposes the device's EMV key, parameter and report operations, plus a server version query,
 * through the manager interface. Each public method wraps one call on the injected device in a
 * lambda and hands it to the inherited Execute. Execute supplies the PaymentDeviceManagerResult,
 * so the calling pattern is uniform across operations.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.DatacapCanadianEmv
{
    internal class DatacapCanadianEmvPaymentDeviceManager : PaymentDeviceManager, IDatacapCanadianEmvPaymentDeviceManager
    {
        /// <summary>
        /// This device is supplied by the caller and is never replaced after construction.
        /// </summary>
        private readonly DatacapCanadianEmvPaymentDevice _paymentDevice;

        /// <summary>
        /// The logger is passed on to the base class rather than stored here.
        /// </summary>
        public DatacapCanadianEmvPaymentDeviceManager(DatacapCanadianEmvPaymentDevice paymentDevice, ILogger logger)
            : base(logger)
        {
            _paymentDevice = paymentDevice;
        }

        public PaymentDeviceManagerResult EmvKeyChange()
        {
            // The lambda defers the device call so that it runs inside Execute instead of before
            // it.
            return Execute(() => _paymentDevice.EmvKeyChange());
        }

        public PaymentDeviceManagerResult EmvOfflineDeclineReport()
        {
            return Execute(() => _paymentDevice.EmvOfflineDeclineReport());
        }

        public PaymentDeviceManagerResult EmvPadReset()
        {
            return Execute(() => _paymentDevice.EmvPadReset());
        }

        public PaymentDeviceManagerResult EmvParamDownload()
        {
            return Execute(() => _paymentDevice.EmvParamDownload());
        }

        public PaymentDeviceManagerResult EmvParameterReport()
        {
            return Execute(() => _paymentDevice.EmvParameterReport());
        }

        public PaymentDeviceManagerResult EmvPublicKeyReport()
        {
            return Execute(() => _paymentDevice.EmvPublicKeyReport());
        }

        public PaymentDeviceManagerResult EmvStatisticsReport()
        {
            return Execute(() => _paymentDevice.EmvStatisticsReport());
        }

        public PaymentDeviceManagerResult ServerVersion()
        {
            // ServerVersion follows the same Execute pattern as the EMV operations.
            return Execute(() => _paymentDevice.ServerVersion());
        }
    }
}
