using System.Xml.Serialization;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Defines required and valid additional data fields for Freedom Pay. See <see cref="PaymentDeviceField"/>
    /// for the additional data fields that are supported by this device.
    /// </summary>
    public class AdditionalDataFields
    {
        /// <summary>
        /// The Order Id.
        /// </summary>
        public const string OrderId = "OrderId";

        /// <summary>
        /// The Tax Amount.
        /// </summary>
        public const string TaxAmount = "TaxAmount";

        /// <summary>
        /// The Request Id.
        /// </summary>
        public const string RequestId = "RequestId";

        /// <summary>
        /// The secondary port to be used with the primary port in order to make a strict TCP connection
        /// </summary>
        public const string SecondaryPort = "SecondaryPort";

        /// <summary>
        /// The timeout duration in milliseconds to be applied while waiting for a response from the terminal.
        /// </summary>
        public const string Timeout = "Timeout";

        /// <summary>
        /// The show line items.
        /// </summary>
        public const string ShowLineItems = "ShowLineItems";

        /// <summary>
        /// The register number.
        /// </summary>
        public const string RegisterNumber = "RegisterNumber";

        /// <summary>
        /// The par payment enabled.
        /// </summary>
        public const string ParPaymentEnabled = "ParPaymentEnabled";

        /// <summary>
        /// The par payment chain code.
        /// </summary>
        public const string ParPaymentChainCode = "ParPaymentChainCode";

        /// <summary>
        /// The order items.
        /// </summary>
        public const string OrderItems = "OrderItems";

        /// <summary>
        /// The order date.
        /// </summary>
        public const string OrderDate = "OrderDate";

        /// <summary>
        /// The wireless enabled.
        /// </summary>
        public const string WirelessEnabled = "WirelessEnabled";

        /// <summary>
        /// The gift card security code.
        /// </summary>
        public const string GiftCardSecurityCode = "GiftCardSecurityCode";

        /// <summary>
        /// The Hostname.
        /// </summary>
        public const string Hostname = "Hostname";

        /// <summary>
        /// The Port.
        /// </summary>
        public const string Port = "Port";

        /// <summary>
        /// The Terminal ID.
        /// </summary>
        public const string TerminalId = "TerminalId";

        /// <summary>
        /// The Prompt For Tip.
        /// </summary>
        public const string PromptForTip = "PromptForTip";
    }
}
