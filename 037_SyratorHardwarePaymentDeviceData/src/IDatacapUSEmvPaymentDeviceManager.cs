/*
 * Declares the three extra operations this manager adds to the common IPaymentDeviceManager
 * contract.
 */
namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    using Core;

    public interface IDatacapUSEmvPaymentDeviceManager : IPaymentDeviceManager
    {
        PaymentDeviceManagerResult EmvPadReset();

        PaymentDeviceManagerResult EmvParamDownload();

        PaymentDeviceManagerResult ServerVersion();
    }
}
