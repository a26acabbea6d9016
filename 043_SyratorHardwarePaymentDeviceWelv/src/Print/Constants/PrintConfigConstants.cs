/*
 * Dotted configuration key paths for the print settings, each starting with the Print section
 * name. The Sale, Void, Adjust and Refund switches sit under EnableTransactionReceipt, and the two
 * footer labels sit under Labels, matching the defaults in DefaultPrintConfig.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Constants
{
    internal class PrintConfigConstants
    {
        /// <summary>
        /// nameof(Print) evaluates to "Print", the root segment that every other key here repeats.
        /// </summary>
        internal const string Print = nameof(Print);
        internal const string ReceiptWidth = "Print.ReceiptWidth";
        internal const string PaymentInfoPaddingWidth = "Print.PaymentInfoPaddingWidth";
        internal const string Currency = "Print.Currency";
        internal const string CurrencyName = "Print.CurrencyName";
        internal const string EnableTransactionReceipt = "Print.EnableTransactionReceipt";
        internal const string EnableSaleTransactionReceipt = "Print.EnableTransactionReceipt.Sale";
        internal const string EnableVoidTransactionReceipt = "Print.EnableTransactionReceipt.Void";
        internal const string EnableAdjustTransactionReceipt = "Print.EnableTransactionReceipt.Adjust";
        internal const string EnableRefundTransactionReceipt = "Print.EnableTransactionReceipt.Refund";
        internal const string Labels = "Print.Labels";
        internal const string ThankYou_Value = "Print.Labels.ThankYou_Value";
        internal const string HaveNiceDay_Value = "Print.Labels.HaveNiceDay_Value";
    }
}
