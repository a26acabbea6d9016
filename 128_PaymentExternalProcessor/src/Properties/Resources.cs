using System.Globalization;
using System.Resources;

namespace Payment.ExternalProcessor.Properties
{
    /// <summary>
    /// The messages of the credit, gift and external payment services (Resources.resx beside this file).
    /// </summary>
    public static class Resources
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Payment.ExternalProcessor.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string AvsAndCvvMismatch => ResourceManager.GetString("AvsAndCvvMismatch", Culture);

        public static string AvsMismatch => ResourceManager.GetString("AvsMismatch", Culture);

        public static string CardTypeNotConfigured => ResourceManager.GetString("CardTypeNotConfigured", Culture);

        public static string ContactingCreditProcessor => ResourceManager.GetString("ContactingCreditProcessor", Culture);

        public static string ContactingGiftProcessor => ResourceManager.GetString("ContactingGiftProcessor", Culture);

        public static string CouldNotDeleteCashedOutGiftCard => ResourceManager.GetString("CouldNotDeleteCashedOutGiftCard", Culture);

        public static string Credit => ResourceManager.GetString("Credit", Culture);

        public static string CreditCardProcessingNotWorking => ResourceManager.GetString("CreditCardProcessingNotWorking", Culture);

        public static string CreditCardsDepositsCanBeRepeated => ResourceManager.GetString("CreditCardsDepositsCanBeRepeated", Culture);

        public static string CustomerNotFound => ResourceManager.GetString("CustomerNotFound", Culture);

        public static string CvvMismatch => ResourceManager.GetString("CvvMismatch", Culture);

        public static string Declined => ResourceManager.GetString("Declined", Culture);

        public static string EnterAmount => ResourceManager.GetString("EnterAmount", Culture);

        public static string ExternalPaymentProcessingNotWorking => ResourceManager.GetString("ExternalPaymentProcessingNotWorking", Culture);

        public static string ExternalPaymentProcessorNotConfigured => ResourceManager.GetString("ExternalPaymentProcessorNotConfigured", Culture);

        public static string GiftCardCashOutMaxValue => ResourceManager.GetString("GiftCardCashOutMaxValue", Culture);

        public static string GiftCardNotValidAfter => ResourceManager.GetString("GiftCardNotValidAfter", Culture);

        public static string GiftCardNotValidAtLocation => ResourceManager.GetString("GiftCardNotValidAtLocation", Culture);

        public static string GiftCardNotValidUntil => ResourceManager.GetString("GiftCardNotValidUntil", Culture);

        public static string GiftCardProcessingNotWorking => ResourceManager.GetString("GiftCardProcessingNotWorking", Culture);

        public static string GiftCardProcessorNotConfigured => ResourceManager.GetString("GiftCardProcessorNotConfigured", Culture);

        public static string GiftcardCashoutNotConfigured => ResourceManager.GetString("GiftcardCashoutNotConfigured", Culture);

        public static string InvalidCardType => ResourceManager.GetString("InvalidCardType", Culture);

        public static string MaximumTipPercent => ResourceManager.GetString("MaximumTipPercent", Culture);

        public static string NoCreditCardProcessorConfigured => ResourceManager.GetString("NoCreditCardProcessorConfigured", Culture);

        public static string Payment => ResourceManager.GetString("Payment", Culture);

        public static string StoredCreditCardsMustBeEnabledForCreditCardDeposit => ResourceManager.GetString("StoredCreditCardsMustBeEnabledForCreditCardDeposit", Culture);

        public static string TenderGiftCardCashedOutOtherOrder => ResourceManager.GetString("TenderGiftCardCashedOutOtherOrder", Culture);

        public static string TenderGiftCardCashedOutThisOrder => ResourceManager.GetString("TenderGiftCardCashedOutThisOrder", Culture);

        public static string TenderGiftCardIssuedOtherOrder => ResourceManager.GetString("TenderGiftCardIssuedOtherOrder", Culture);

        public static string TenderGiftCardIssuedThisOrder => ResourceManager.GetString("TenderGiftCardIssuedThisOrder", Culture);

        public static string TenderGiftCardReloadedOtherOrder => ResourceManager.GetString("TenderGiftCardReloadedOtherOrder", Culture);

        public static string TenderGiftCardReloadedThisOrder => ResourceManager.GetString("TenderGiftCardReloadedThisOrder", Culture);

        public static string TipNotAllowed => ResourceManager.GetString("TipNotAllowed", Culture);

        public static string VoidingRefundsNotSupported => ResourceManager.GetString("VoidingRefundsNotSupported", Culture);
    }
}
