/*
 * Holds configuration values for the device; nullable members can be left unset, while the plain
 * bool members default to false.
 */
namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    public class DatacapUSPaymentDeviceSettings
    {        
        public byte? ComPort { get; set; }

        public string HostList{ get; set; }

        public string MerchantId { get; set; }

        public bool ForceOffline { get; set; }

        public short? MaximumNumberOfOfflineTransactions { get; set; }

        public decimal? MaximumTransactionAmount { get; set; }

        public bool? PromptForTip { get; set; }

        public string SecureDevice { get; set; }

        public bool SupportStoreAndForward { get; set; }

        public string TerminalId { get; set; }
    }
}
