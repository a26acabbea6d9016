/*
 * Holds the device's connection, merchant and tip settings.
 */
using Pos;

namespace Syrator.Hardware.PaymentDevice.DatacapCanadianEmv
{
    public class DatacapCanadianPaymentDeviceSettings
    {
        /// <summary>
        /// Every value is nullable, so an unset value can be told apart from a default.
        /// </summary>
        public byte? ComPort { get; set; }
        public string HostList { get; set; }
        public string MerchantId { get; set; }
        public PaymentDeviceProcessorType? ProcessorType { get; set; }
        public bool? PromptForTip { get; set; }
        public string TerminalId { get; set; }
    }
}
