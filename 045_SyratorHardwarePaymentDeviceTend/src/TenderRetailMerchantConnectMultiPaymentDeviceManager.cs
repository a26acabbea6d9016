/*
 * Exposes pin pad initialization through the manager interface, passing the call on to the device
 * object given at construction.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    public interface ITenderRetailMerchantConnectMultiPaymentDeviceManager : IPaymentDeviceManager
    {
        PaymentDeviceManagerResult InitializePinPad();
    }

    internal class TenderRetailMerchantConnectMultiPaymentDeviceManager : PaymentDeviceManager, ITenderRetailMerchantConnectMultiPaymentDeviceManager
    {
        private readonly TenderRetailMerchantConnectMultiPaymentDevice _paymentDevice;

        public TenderRetailMerchantConnectMultiPaymentDeviceManager(TenderRetailMerchantConnectMultiPaymentDevice paymentDevice,
            ILogger logger)
            : base(logger)
        {
            _paymentDevice = paymentDevice;
        }

        public PaymentDeviceManagerResult InitializePinPad()
        {
            // Runs the device call inside the base class Execute, so any handling Execute applies
            // to other manager calls also covers InitializePinPad.
            return Execute(() =>
                {
                    var result = _paymentDevice.InitializePinPad();

                    return result;
                }
            );
        }
    }
}
