using System.Globalization;
using System.Resources;

namespace Payment.Properties
{
    /// <summary>
    /// The messages of the payment redirector and the gift and comp card order handlers (Resources.resx beside this file).
    /// </summary>
    public static class Resources
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Payment.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string AnotherOrder => ResourceManager.GetString("AnotherOrder", Culture);

        public static string CannotIssueOrReloadInTrainingMode => ResourceManager.GetString("CannotIssueOrReloadInTrainingMode", Culture);

        public static string CannotRecognizeCardData => ResourceManager.GetString("CannotRecognizeCardData", Culture);

        public static string CompCardSettingsNotFound => ResourceManager.GetString("CompCardSettingsNotFound", Culture);

        public static string ErrorUpdatingPaymentOnTheOrder => ResourceManager.GetString("ErrorUpdatingPaymentOnTheOrder", Culture);

        public static string ErrorUpdatingRefundOnTheOrder => ResourceManager.GetString("ErrorUpdatingRefundOnTheOrder", Culture);

        public static string GiftCard => ResourceManager.GetString("GiftCard", Culture);

        public static string GiftCardAlreadyIssuedOtherOrder => ResourceManager.GetString("GiftCardAlreadyIssuedOtherOrder", Culture);

        public static string GiftCardAlreadyIssuedThisOrder => ResourceManager.GetString("GiftCardAlreadyIssuedThisOrder", Culture);

        public static string GiftCardBalance => ResourceManager.GetString("GiftCardBalance", Culture);

        public static string GiftCardCashOutNoBalance => ResourceManager.GetString("GiftCardCashOutNoBalance", Culture);

        public static string GiftCardCashOutNotSupported => ResourceManager.GetString("GiftCardCashOutNotSupported", Culture);

        public static string GiftCardIsCurrentlyBeingIssued => ResourceManager.GetString("GiftCardIsCurrentlyBeingIssued", Culture);

        public static string GiftCardNoValue => ResourceManager.GetString("GiftCardNoValue", Culture);

        public static string GiftCardsNotConfigured => ResourceManager.GetString("GiftCardsNotConfigured", Culture);

        public static string InvalidCardType => ResourceManager.GetString("InvalidCardType", Culture);

        public static string InvalidGiftCardTenderType => ResourceManager.GetString("InvalidGiftCardTenderType", Culture);

        public static string Of => ResourceManager.GetString("Of", Culture);

        public static string PaymentMethodTypeNotSupported => ResourceManager.GetString("PaymentMethodTypeNotSupported", Culture);

        public static string ReloadGiftCardForNoValue => ResourceManager.GetString("ReloadGiftCardForNoValue", Culture);

        public static string ThisOrder => ResourceManager.GetString("ThisOrder", Culture);

        public static string UpdatingPaymentOnTheOrder => ResourceManager.GetString("UpdatingPaymentOnTheOrder", Culture);

        public static string UpdatingRefundOnTheOrder => ResourceManager.GetString("UpdatingRefundOnTheOrder", Culture);
    }
}
