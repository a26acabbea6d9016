/*
 * Exposes each payment-device message as a static string property that looks up the key with the
 * same name in the embedded Messages resource. Every property reads through the one shared
 * ResourceManager and the shared Culture, so setting Culture changes the language of every message
 * for every caller in the process. A key missing from the resources makes its property return null
 * instead of throwing.
 */
using System.Globalization;
using System.Resources;

namespace Syrator.Hardware.PaymentDevice.Core.Resources
{
    /// <summary>
    /// The payment-device messages shown to the user and logged (Messages.resx beside this file).
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Created once, when the class is first used; the base name must match the embedded
        /// resource's namespace-qualified name, or every lookup below fails with
        /// MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Syrator.Hardware.PaymentDevice.Core.Resources.Messages", typeof(Messages).Assembly);

        /// <summary>
        /// Null by default, in which case ResourceManager uses the current thread's UI culture;
        /// because it is static and unsynchronized, one assignment affects all threads.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property performs a fresh lookup on every read, so a change to Culture takes effect
        /// on the next read without a restart.
        /// </summary>
        public static string CannotRecognizeCardData => ResourceManager.GetString("CannotRecognizeCardData", Culture);

        public static string CloseCashDrawer => ResourceManager.GetString("CloseCashDrawer", Culture);

        public static string ContactingPaymentDevice => ResourceManager.GetString("ContactingPaymentDevice", Culture);

        public static string ContactingPaymentDeviceNoCancel => ResourceManager.GetString("ContactingPaymentDeviceNoCancel", Culture);

        public static string CustomerAlreadyAssigned => ResourceManager.GetString("CustomerAlreadyAssigned", Culture);

        public static string CustomerNotFound => ResourceManager.GetString("CustomerNotFound", Culture);

        public static string DeviceDiscovery => ResourceManager.GetString("DeviceDiscovery", Culture);

        /// <summary>
        /// The key string has to match the resource name exactly, including its casing, since each
        /// property passes its own name as a literal key.
        /// </summary>
        public static string EMVPadReset => ResourceManager.GetString("EMVPadReset", Culture);

        public static string EMVParamDownload => ResourceManager.GetString("EMVParamDownload", Culture);

        /// <summary>
        /// Callers get null rather than an exception when a key such as this one is absent for the
        /// chosen culture and for the neutral fallback.
        /// </summary>
        public static string ElavonSAFError => ResourceManager.GetString("ElavonSAFError", Culture);

        public static string ErrorUpdatingRefundOnTheOrder => ResourceManager.GetString("ErrorUpdatingRefundOnTheOrder", Culture);

        public static string GetCustomerEmailAddressNotSupported => ResourceManager.GetString("GetCustomerEmailAddressNotSupported", Culture);

        public static string GetCustomerPhoneNumberNotSupported => ResourceManager.GetString("GetCustomerPhoneNumberNotSupported", Culture);

        public static string GetGiftCardTenderNotSupported => ResourceManager.GetString("GetGiftCardTenderNotSupported", Culture);

        public static string GiftCardCashOutMaxValue => ResourceManager.GetString("GiftCardCashOutMaxValue", Culture);

        public static string GiftCardInsufficientBalanceQuestion => ResourceManager.GetString("GiftCardInsufficientBalanceQuestion", Culture);

        public static string GiftCardProcessorNotConfigured => ResourceManager.GetString("GiftCardProcessorNotConfigured", Culture);

        public static string GiftCardTenderNotFound => ResourceManager.GetString("GiftCardTenderNotFound", Culture);

        /// <summary>
        /// The key's casing differs from GiftCardCashOutMaxValue's and is used as it stands;
        /// renaming the property without renaming the resource entry would break the lookup.
        /// </summary>
        public static string GiftcardCashoutNotConfigured => ResourceManager.GetString("GiftcardCashoutNotConfigured", Culture);

        public static string IncorrectCardType => ResourceManager.GetString("IncorrectCardType", Culture);

        public static string InvalidTransactionErrorMessage => ResourceManager.GetString("InvalidTransactionErrorMessage", Culture);

        public static string KeyNotFound => ResourceManager.GetString("KeyNotFound", Culture);

        public static string ManagePaymentDevice => ResourceManager.GetString("ManagePaymentDevice", Culture);

        public static string OfflineDeviceErrorMessage => ResourceManager.GetString("OfflineDeviceErrorMessage", Culture);

        public static string PaymentDevice => ResourceManager.GetString("PaymentDevice", Culture);

        public static string PaymentDeviceCardTypeNotConfigured => ResourceManager.GetString("PaymentDeviceCardTypeNotConfigured", Culture);

        public static string PaymentDeviceCloseBatchError => ResourceManager.GetString("PaymentDeviceCloseBatchError", Culture);

        public static string PaymentDeviceCommunicationError => ResourceManager.GetString("PaymentDeviceCommunicationError", Culture);

        public static string PaymentDeviceInitializationFailed => ResourceManager.GetString("PaymentDeviceInitializationFailed", Culture);

        /// <summary>
        /// Added properties must follow the same pattern, a read-only getter passing Culture, so
        /// they honour the shared culture setting.
        /// </summary>
        public static string PaymentDeviceListenerInitializationFailed => ResourceManager.GetString("PaymentDeviceListenerInitializationFailed", Culture);

        public static string PaymentDeviceManagerNotSupported => ResourceManager.GetString("PaymentDeviceManagerNotSupported", Culture);

        public static string PaymentDeviceNotRegistered => ResourceManager.GetString("PaymentDeviceNotRegistered", Culture);

        public static string PaymentDeviceNotYetRegistered => ResourceManager.GetString("PaymentDeviceNotYetRegistered", Culture);

        public static string PaymentDeviceOffline => ResourceManager.GetString("PaymentDeviceOffline", Culture);

        public static string PaymentDeviceTenderChangeNotAllowed => ResourceManager.GetString("PaymentDeviceTenderChangeNotAllowed", Culture);

        public static string PaymentDeviceUnexpectedError => ResourceManager.GetString("PaymentDeviceUnexpectedError", Culture);

        public static string PaymentTypeErrorMessage => ResourceManager.GetString("PaymentTypeErrorMessage", Culture);

        public static string RequiresAuthorization => ResourceManager.GetString("RequiresAuthorization", Culture);

        public static string RetryWithTipOnError => ResourceManager.GetString("RetryWithTipOnError", Culture);

        public static string RetryWithoutTipOnError => ResourceManager.GetString("RetryWithoutTipOnError", Culture);

        public static string TipPaid => ResourceManager.GetString("TipPaid", Culture);

        public static string TransactionCancelled => ResourceManager.GetString("TransactionCancelled", Culture);

        public static string TransactionDeclined => ResourceManager.GetString("TransactionDeclined", Culture);

        public static string TransactionError => ResourceManager.GetString("TransactionError", Culture);

        public static string TransactionErrorMessage => ResourceManager.GetString("TransactionErrorMessage", Culture);

        public static string UnableToUnpack => ResourceManager.GetString("UnableToUnpack", Culture);

        public static string UnexpectedException => ResourceManager.GetString("UnexpectedException", Culture);

        public static string UnspecifiedErrorReturned => ResourceManager.GetString("UnspecifiedErrorReturned", Culture);

        public static string UpdatingRefundOnTheOrder => ResourceManager.GetString("UpdatingRefundOnTheOrder", Culture);

        public static string WaitingForUserInput => ResourceManager.GetString("WaitingForUserInput", Culture);

        public static string ZeroAmountErrorMessage => ResourceManager.GetString("ZeroAmountErrorMessage", Culture);

        /// <summary>
        /// Like every message here, the text is looked up again on every read rather than cached.
        /// </summary>
        public static string ZeroGiftCardBalance => ResourceManager.GetString("ZeroGiftCardBalance", Culture);
    }
}
