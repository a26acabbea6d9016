/*
 * Display strings and button codes for the payment device screens, plus Tip, which derives three
 * tip amounts from an order amount string.
 */
namespace IxriNor.PaymentDeviceApp.Constant
{
    public class PaymentDeviceAppConstant
    {
        /// <summary>
        /// A numeric format string giving two decimal places, so 1.5m formatted with it in an
        /// invariant culture reads '1.50'.
        /// </summary>
        public const string INPUT_STRING_FORMAT = "0.00";
    }

    public class LabelHeading
    {
        public const string AMOUNT_CONFIRMATION = "Amount Confirmation";
        public const string CHOOSE_METHOD = "Choose Method";
        public const string CHOOSE_TIP = "Choose Tip";
        public const string ENTER_CARD_NUMBER = "Enter Card Number";
        public const string ENTER_TIP_AMOUNT = "Enter Tip Amount";
        public const string CARD_EXPIRATION_DATE = "Card Expiration Date";
        public const string ENTER_SECURITY_CODE = "Enter Security Code";
    }

    public class DisplayMessage
    {
        public const string PROCESSING = "Processing...";
    }

    public class ButtonTextDisplay
    {
        public const string CLOSE = "CLOSE";
        public const string BACKSPACE = "<";
        public const string DOT = ".";
    }

    public class LookUpButtonSelection
    {
        /// <summary>
        /// Selection codes are zero-padded two-character strings.
        /// </summary>
        public const string OK = "01";
        public const string CANCEL = "02";
    }

    public class Tip
    {
        /// <summary>
        /// All three start at 0 and change only through CalculateTipPercentage or the setters.
        /// </summary>
        private decimal fivePercent, tenPercent, fifteenPercent;

        public decimal FivePercent
        {
            get { return fivePercent; }
            set { fivePercent = value; }
        }

        public decimal TenPercent
        {
            get { return tenPercent; }
            set { tenPercent = value; }
        }

        public decimal FifteenPercent
        {
            get { return fifteenPercent; }
            set { fifteenPercent = value; }
        }

        /// <summary>
        /// Parses with the current culture and multiplies without rounding, so '20.00' gives
        /// 1.0000, 2.000 and 3.0000. Null or empty input leaves the earlier values unchanged, and
        /// non-numeric text throws FormatException from decimal.Parse.
        /// </summary>
        public void CalculateTipPercentage(string orderAmount)
        {
            if (!string.IsNullOrEmpty(orderAmount))
            {
               var amount = decimal.Parse(orderAmount);
                fivePercent = amount * 0.05M;
                tenPercent = amount * 0.1M;
                fifteenPercent = amount * 0.15M;
            }
        }
    }
}
