/*
 * Gives lazy access to the driver's localized strings. The first read of ResourceManager creates a
 * single manager that all later reads share. Each string property fetches its key through that
 * manager, using the current UI culture.
 */
namespace Syrator.Hardware.PaymentDevice.TenderRetail.Properties
{
    /// <summary>
    /// The driver's own strings (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the namespace-qualified name of the embedded
                    // resource set; otherwise every lookup below fails.
                    resourceMan = new global::System.Resources.ResourceManager("Syrator.Hardware.PaymentDevice.TenderRetail.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Each property does a fresh lookup on every read, and it returns null when the key is
        /// missing.
        /// </summary>
        internal static string ContactingPaymentDevice => ResourceManager.GetString("ContactingPaymentDevice");

        internal static string GiftCardTender => ResourceManager.GetString("GiftCardTender");

        internal static string InitializePinPad => ResourceManager.GetString("InitializePinPad");

        internal static string ManagePaymentDevice => ResourceManager.GetString("ManagePaymentDevice");
    }
}
