using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;

namespace Syrator.Hardware.PaymentDevice.FakePay
{
    /// <summary>
    /// This class is used to manage different settings from Fake Pay Setting Tool.
    /// </summary>
    public interface IFakePaySettings
    {
        /// <summary>
        /// Every setting is read and written as a property, so an implementation holds one current
        /// value for each setting at a time.
        /// </summary>
        bool AutoTenderEnabled { get; set; }

        CardInputMethodSdk CardInputMethod { get; set; }

        /// <summary>
        /// Chain, Location and ReportingId have only getters here, so callers that see this
        /// interface cannot change them.
        /// </summary>
        string Chain { get; }

        /// <summary>
        /// A byte limits the COM port number to 0 through 255. Null is a separate state from port
        /// 0, so code that reads this must handle it.
        /// </summary>
        byte? ComPort { get; set; }

        bool ForceOffline { get; set; }

        GetCustomerInformationTypeSdk? GetCustomerInformationType { get; set; }

        GiftCardProcessingModeSdk GiftCardProcessingMode { get; set; }

        string HostList { get; set; }

        string Id { get; set; }

        bool? IsSwipeAheadEnabled { get; set; }

        string Location { get; }

        /// <summary>
        /// A short caps this value at 32767. Null is possible and must be handled apart from zero.
        /// </summary>
        short? MaximumNumberOfOfflineTransactions { get; set; }

        string MerchantId { get; set; }

        string Model { get; set; }

        bool OpenCashDrawer { get; set; }

        PaymentMethodSdk PaymentMethods { get; set; }

        /// <summary>
        /// A ushort keeps the port in the TCP range of 0 through 65535. Null stays distinct from 0.
        /// </summary>
        ushort? Port { get; set; }

        string ProcessorType { get; set; }

        bool? PromptForTip { get; set; }

        bool PromptForTotal { get; set; }

        string ReportingId { get; }

        /// <summary>
        /// If SecureDevice is empty then all SRED
        /// methods(CreditSale, DebitSale, Credit Refund, etc.)
        /// would not perform any action and return a timeout error to client.
        /// </summary>
        string SecureDevice { get; set; }

        bool ShowLineItems { get; set; }

        bool ShowTipAmount { get; set; }

        string UriAddress { get; set; }

        string TerminalId { get; set; }

        /// <summary>
        /// The unit of this value is not fixed by the interface. Null must be handled separately
        /// from 0.
        /// </summary>
        int? Timeout { get; set; }

        /// <summary>
        /// Secondary port setting for Lane3000 and Lane7000 pay methods Debit, Gift, Refund, Void
        /// </summary>
        ushort? SecondaryPort { get; set; }
    }
}
