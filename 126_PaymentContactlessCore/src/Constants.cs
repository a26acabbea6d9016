using Payment.Contactless.Providers.Constants;

namespace Payment.Contactless.Core
{
    /// <summary>
    /// The log prefix and the payment additional-data key and value that mark a contactless payment.
    /// </summary>
    public static class Constants
    {
        public const string Contactless = ContactlessProviders.ContactlessPrefix;

        public const string PaymentSource = ContactlessProviders.PaymentSource;

        public const string ContactlessPayment = ContactlessProviders.ContactlessPayment;
    }
}
