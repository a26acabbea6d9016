/*
 * Holds payment device settings as plain get/set properties with no logic or validation. The
 * nullable properties let a setting be left unset, apart from zero or false. On a new instance the
 * non-nullable bools are false, the enum properties hold their zero value and the strings are
 * null.
 */
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    public class FakePaySettings : IFakePaySettings
    {
        public bool AutoTenderEnabled { get; set; }
        public CardInputMethodSdk CardInputMethod { get; set; }
        public string Chain { get; set; }
        /// <summary>
        /// As a byte, a COM port number is limited to 0–255.
        /// </summary>
        public byte? ComPort { get; set; }
        public bool ForceOffline { get; set; }
        public GetCustomerInformationTypeSdk? GetCustomerInformationType { get; set; }
        public GiftCardProcessingModeSdk GiftCardProcessingMode { get; set; }
        public string HostList { get; set; }
        public string Id { get; set; }
        public bool? IsSwipeAheadEnabled { get; set; }
        public string Location { get; set; }
        public short? MaximumNumberOfOfflineTransactions { get; set; }
        public string MerchantId { get; set; }
        public string Model { get; set; }
        public bool OpenCashDrawer { get; set; }
        public PaymentMethodSdk PaymentMethods { get; set; }
        /// <summary>
        /// As ushort, Port and SecondaryPort are limited to 0–65535.
        /// </summary>
        public ushort? Port { get; set; }
        public string ProcessorType { get; set; }
        public bool? PromptForTip { get; set; }
        public bool PromptForTotal { get; set; }
        public string ReportingId { get; set; }
        public string SecureDevice { get; set; }
        public bool ShowLineItems { get; set; }
        public bool ShowTipAmount { get; set; }
        public string UriAddress { get; set; }
        public string TerminalId { get; set; }
        public int? Timeout { get; set; }
        public ushort? SecondaryPort { get; set; }
    }
}
