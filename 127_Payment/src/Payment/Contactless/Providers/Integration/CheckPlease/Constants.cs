using Payment.Contactless.Providers.Constants;

namespace Payment.Contactless.Providers.Integration.CheckPlease
{
    /// <summary>
    /// The CheckPlease provider's log prefix and the values of the QR code link's arguments.
    /// </summary>
    public static class Constants
    {
        public const string LogName = ContactlessProviders.ContactlessPrefix;

        public static class OrderArguments
        {
            /// <summary>
            /// The checkout type sent as "c" in the payment link.
            /// </summary>
            public enum OrderType
            {
                QRCodePayment = (int)CheckoutType.ScanToPay
            }
        }
    }
}
