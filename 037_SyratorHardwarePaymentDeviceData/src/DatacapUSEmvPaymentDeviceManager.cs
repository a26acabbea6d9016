/*
 * Exposes three pad operations of the wrapped device through the base Execute method, which turns
 * each device call into a PaymentDeviceManagerResult.
 */
namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    using Core;
    using Microsoft.Extensions.Logging;

    internal class DatacapUSEmvPaymentDeviceManager : PaymentDeviceManager, IDatacapUSEmvPaymentDeviceManager
    {
        private readonly DatacapUSEmvPaymentDevice _paymentDevice;

        public DatacapUSEmvPaymentDeviceManager(DatacapUSEmvPaymentDevice paymentDevice, ILogger logger) : base(logger)
        {
            // Each operation delegates to this one device instance, which is supplied at
            // construction.
            _paymentDevice = paymentDevice;
        }

        public PaymentDeviceManagerResult EmvPadReset()
        {
            // The call is passed as a lambda so that it runs inside Execute rather than before it.
            return Execute(() => _paymentDevice.EmvPadReset());
        }

        public PaymentDeviceManagerResult EmvParamDownload()
        {
            return Execute(() => _paymentDevice.EmvParamDownload());
        }

        public PaymentDeviceManagerResult ServerVersion()
        {
            return Execute(() => _paymentDevice.ServerVersion());
        }
    }
}
