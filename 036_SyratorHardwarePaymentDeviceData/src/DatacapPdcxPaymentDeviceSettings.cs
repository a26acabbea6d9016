/*
 * Mutable settings holder whose properties are plain auto-properties with no validation.
 */
namespace Syrator.Hardware.PaymentDevice.DatacapPdcx
{
    public class DatacapPdcxPaymentDeviceSettings
    {
        /// <summary>
        /// Nullable, so an unset port stays null rather than zero.
        /// </summary>
        public byte? ComPort { get; set; }

        public string HostList { get; set; }

        public string MerchantId { get; set; }

        public string TerminalId { get; set; }
    }
}
