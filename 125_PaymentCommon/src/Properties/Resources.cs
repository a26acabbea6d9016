using System.Globalization;
using System.Resources;

namespace Payment.Common.Properties
{
    /// <summary>
    /// The payment messages and receipt captions of Payment.Common (Resources.resx beside this file), read by 125 and by the payment services that use it (033, 124, 128, 133).
    /// </summary>
    public static class Resources
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Payment.Common.Properties.Resources", typeof(Resources).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string AccountNo => ResourceManager.GetString("AccountNo", Culture);

        public static string BalanceInquiry => ResourceManager.GetString("BalanceInquiry", Culture);

        public static string CurrentBalance => ResourceManager.GetString("CurrentBalance", Culture);

        public static string DefaultPrinterNoTerminal => ResourceManager.GetString("DefaultPrinterNoTerminal", Culture);

        public static string EnterAmount => ResourceManager.GetString("EnterAmount", Culture);

        public static string ErrorUpdatingPaymentOnTheOrder => ResourceManager.GetString("ErrorUpdatingPaymentOnTheOrder", Culture);

        public static string GiftCardNotValid => ResourceManager.GetString("GiftCardNotValid", Culture);

        public static string NoDefaultPrinter => ResourceManager.GetString("NoDefaultPrinter", Culture);

        public static string NonCashCharge => ResourceManager.GetString("NonCashCharge", Culture);

        public static string PostAuthAmountValidation => ResourceManager.GetString("PostAuthAmountValidation", Culture);

        public static string PostAuthBalanceToBeCollected => ResourceManager.GetString("PostAuthBalanceToBeCollected", Culture);

        public static string PostAuthMessage => ResourceManager.GetString("PostAuthMessage", Culture);

        public static string PreAuthDeleteWarning => ResourceManager.GetString("PreAuthDeleteWarning", Culture);

        public static string PreAuthInvalidAmount => ResourceManager.GetString("PreAuthInvalidAmount", Culture);

        public static string PreAuthLimitationPerOrder => ResourceManager.GetString("PreAuthLimitationPerOrder", Culture);

        public static string RoundToNearest => ResourceManager.GetString("RoundToNearest", Culture);

        public static string TenderChangeNotAllowed => ResourceManager.GetString("TenderChangeNotAllowed", Culture);

        public static string TenderTipNotAllowed => ResourceManager.GetString("TenderTipNotAllowed", Culture);

        public static string UnexpectedProcessorError => ResourceManager.GetString("UnexpectedProcessorError", Culture);

        public static string UpdatingPaymentOnTheOrder => ResourceManager.GetString("UpdatingPaymentOnTheOrder", Culture);
    }
}
