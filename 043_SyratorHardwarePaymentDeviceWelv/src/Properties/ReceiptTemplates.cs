/*
 * Exposes the receipt layout strings stored in the embedded ReceiptTemplates resource. One
 * ResourceManager, created on first access and kept in a static field, serves every property. Each
 * property fetches its entry by key on every call, so no layout is cached here and each follows
 * the current UI culture.
 */
namespace Syrator.Hardware.PaymentDevice.WelvaVio.Properties
{
    /// <summary>
    /// The receipt layouts (Properties/ReceiptTemplates.resx), with the {placeholders} Print/TemplateProcessor fills.
    /// </summary>
    internal class ReceiptTemplates
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name and the assembly together locate the embedded table. If they
                    // disagree with the build's resource name, every property lookup throws.
                    resourceMan = new global::System.Resources.ResourceManager("Syrator.Hardware.PaymentDevice.WelvaVio.Properties.ReceiptTemplates", typeof(ReceiptTemplates).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string Header => ResourceManager.GetString("Header");

        internal static string PaymentInfo => ResourceManager.GetString("PaymentInfo");

        internal static string Footer => ResourceManager.GetString("Footer");

        internal static string SaleReceipt => ResourceManager.GetString("SaleReceipt");

        internal static string VoidReceipt => ResourceManager.GetString("VoidReceipt");

        internal static string RefundReceipt => ResourceManager.GetString("RefundReceipt");

        internal static string AdjustReceipt => ResourceManager.GetString("AdjustReceipt");

        /// <summary>
        /// Each tip-line property reads its own key. The keys must match the resource entries
        /// exactly as written, including SuggestedTipAndAddtionalTipAndTotalLine, and a key absent
        /// from the table returns null.
        /// </summary>
        internal static string SuggestedTipPercent => ResourceManager.GetString("SuggestedTipPercent");

        internal static string TipAndTotalLine => ResourceManager.GetString("TipAndTotalLine");

        internal static string AdditionalTipAndTotalLine => ResourceManager.GetString("AdditionalTipAndTotalLine");

        internal static string TipAndSuggestedTipAndTotalLine => ResourceManager.GetString("TipAndSuggestedTipAndTotalLine");

        internal static string SuggestedTipAndTotalLine => ResourceManager.GetString("SuggestedTipAndTotalLine");

        internal static string SuggestedTipAndAddtionalTipAndTotalLine => ResourceManager.GetString("SuggestedTipAndAddtionalTipAndTotalLine");

        internal static string TransactionReceipt => ResourceManager.GetString("TransactionReceipt");
    }
}
