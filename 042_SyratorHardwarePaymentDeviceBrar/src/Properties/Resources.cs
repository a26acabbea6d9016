/*
 * Gives the driver typed access to its localized message strings. A single ResourceManager for the
 * embedded Resources table is created on first use and cached in a static field. Every property
 * then looks up its key at call time, so the text follows the current UI culture.
 */
namespace Syrator.Hardware.PaymentDevice.BraraVo.Properties
{
    /// <summary>
    /// The driver's own strings (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Filled on the first ResourceManager access; it holds no strings itself.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the embedded resource's full name, or lookups fail
                    // with a missing-resource exception.
                    resourceMan = new global::System.Resources.ResourceManager("Syrator.Hardware.PaymentDevice.BraraVo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Each key is a literal that must match the resource entry exactly, spelling included. A
        /// key absent from the table yields null.
        /// </summary>
        internal static string TransactionError => ResourceManager.GetString("TransactionError");

        internal static string UnableToAdjustTipAmount => ResourceManager.GetString("UnableToAdjustTipAmount");

        internal static string CannotAdjustPayment => ResourceManager.GetString("CannotAdjustPayment");

        internal static string TransactionReceipt => ResourceManager.GetString("TransactionReceipt");

        internal static string ResponseTimeout => ResourceManager.GetString("ResponseTimeout");

        internal static string TransactionCancelled => ResourceManager.GetString("TransactionCancelled");

        internal static string ZeroDollarApproval => ResourceManager.GetString("ZeroDollarApproval");

        internal static string PreAuthEnableValidation => ResourceManager.GetString("PreAuthEnableValidation");

        internal static string PreAuthMinAmuntValidation => ResourceManager.GetString("PreAuthMinAmuntValidation");
    }
}
