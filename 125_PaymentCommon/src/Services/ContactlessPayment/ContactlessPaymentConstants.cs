/*
 * Holds shared string constants for contactless payment: tender and display prefixes, plus keys
 * for the payment, its source and the digital service fee surcharge id.
 */
namespace Payment.Common.Services.ContactlessPayment
{
    public static class ContactlessPaymentConstants
    {
        public const string TenderPrefix = "contactless";
        public const string ContactlessPrefix = "Contactless";
        public const string ContactlessPayment = "ContactlessPayment";
        public const string PaymentSource = "PaymentSource";
        public const string SurchargeID = "DigitalServiceFeeSurchargeId";
    }
}
