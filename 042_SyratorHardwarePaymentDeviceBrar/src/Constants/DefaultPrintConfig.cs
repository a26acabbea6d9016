namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Fallback values for the print settings keyed in PrintConfigConstants. All four receipt types
    /// are on by default, whatever the per-field summaries say.
    /// </summary>
    internal class DefaultPrintConfig
    {
        /// <summary>
        /// EnableTransactionReceipt default value.
        /// Do not Include sale and return transaction receipt default value.
        /// </summary>
        internal const bool EnableSaleTransactionReceipt = true;

        /// <summary>
        /// EnableVoidTransactionReceipt default value.
        /// Do not Include void transaction receipt default value.
        /// </summary>
        internal const bool EnableVoidTransactionReceipt = true;

        /// <summary>
        /// EnableAdjustTransactionReceipt default value.
        /// Do not Include adjust transaction receipt default value.
        /// </summary>
        internal const bool EnableAdjustTransactionReceipt = true;

        /// <summary>
        /// EnableRefundTransactionReceipt default value.
        /// Do not Include refund transaction receipt default value.
        /// </summary>
        internal const bool EnableRefundTransactionReceipt = true;
    }
}
