namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// Settings of a Freedom Pay payment device.
    /// </summary>
    public class FreedomPayPaymentDeviceSettings
    {
        /// <summary>
        /// Gets or sets the merchant id.
        /// </summary>
        /// <value>
        /// The merchant id.
        /// </value>
        public string MerchantId { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        public ushort? Port { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [prompt for tip].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [prompt for tip]; otherwise, <c>false</c>.
        /// </value>
        public bool? PromptForTip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show line items].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show line items]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowLineItems { get; set; }

        /// <summary>
        /// Gets or sets the URI address.
        /// </summary>
        /// <value>
        /// The URI address.
        /// </value>
        public string UriAddress { get; set; }

        /// <summary>
        /// Gets or sets the terminal id.
        /// </summary>
        /// <value>
        /// The terminal id.
        /// </value>
        public string TerminalId { get; set; }

        /// <summary>Gets or sets the timeout duration in milliseconds to be applied while waiting for a response from the terminal.</summary>
        /// <value>The timeout duration in milliseconds to be applied while waiting for a response from the terminal.</value>
        public int? Timeout { get; set; }

        /// <summary>
        /// Gets or sets the secondary port.
        /// </summary>
        /// <value>The secondary port.</value>
        public ushort? SecondaryPort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [par payment enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [par payment enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool ParPaymentEnabled { get; set; }

        /// <summary>
        /// Gets or sets the par payment chain code.
        /// </summary>
        /// <value>
        /// The par payment chain code.
        /// </value>
        public string ParPaymentChainCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [wireless enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [wireless enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool WirelessEnabled { get; set; }
    }
}
