using System;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Constants
{
    /// <summary>
    /// Dotted configuration keys. Each receipt key extends EnableTransactionReceipt with the
    /// receipt kind, matching the DefaultPrintConfig fields of the same name. Renaming a key here
    /// breaks lookup of stored configuration under its old name.
    /// </summary>
    internal class PrintConfigConstants
    {
        /// <summary>
        /// Print node for PrintConfig sectione.
        /// </summary>
        internal const string Print = "Print";

        /// <summary>
        /// EnableTransactionReceipt element for PrintConfig section.
        /// </summary>
        internal const string EnableTransactionReceipt = "Print.EnableTransactionReceipt";

        /// <summary>
        /// EnableSaleTransactionReceipt attribute for EnableTransactionReceipt element of PrintConfig section.
        /// </summary>
        internal const string EnableSaleTransactionReceipt = "Print.EnableTransactionReceipt.Sale";

        /// <summary>
        /// EnableVoidTransactionReceipt attribute for EnableTransactionReceipt element of PrintConfig section.
        /// </summary>
        internal const string EnableVoidTransactionReceipt = "Print.EnableTransactionReceipt.Void";

        /// <summary>
        /// EnableAdjustTransactionReceipt attribute for EnableTransactionReceipt element of PrintConfig section.
        /// </summary>
        internal const string EnableAdjustTransactionReceipt = "Print.EnableTransactionReceipt.Adjust";

        /// <summary>
        /// EnableRefundTransactionReceipt attribute for EnableTransactionReceipt element of PrintConfig section.
        /// </summary>
        internal const string EnableRefundTransactionReceipt = "Print.EnableTransactionReceipt.Refund";
    }
}
