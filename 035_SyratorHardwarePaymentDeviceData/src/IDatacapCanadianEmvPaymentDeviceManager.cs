/*
 * Extends the general payment-device manager contract with EMV maintenance and report operations
 * and a server version query. Each operation takes no arguments and returns a
 * PaymentDeviceManagerResult.
 */
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.DatacapCanadianEmv
{
    public interface IDatacapCanadianEmvPaymentDeviceManager : IPaymentDeviceManager
    {
        // **************************************
        // EMV
        // **************************************
        PaymentDeviceManagerResult EmvKeyChange();
        PaymentDeviceManagerResult EmvOfflineDeclineReport();
        PaymentDeviceManagerResult EmvPadReset();
        PaymentDeviceManagerResult EmvParamDownload();
        PaymentDeviceManagerResult EmvParameterReport();
        PaymentDeviceManagerResult EmvPublicKeyReport();
        PaymentDeviceManagerResult EmvStatisticsReport();
        /// <summary>
        /// ServerVersion has no Emv prefix but belongs to the same contract.
        /// </summary>
        PaymentDeviceManagerResult ServerVersion();
    }
}
