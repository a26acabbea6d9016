namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    /// <summary>
    /// The strings must equal the terminal's CRT text exactly, spaces and bracketed code included.
    /// Note that this class shares its name with Syrator.Credit.CardType, which is why
    /// FinancialResponse qualifies the property type.
    /// </summary>
    public class CardType
    {
        internal const string AmericanExpress = "AMERICAN EXPRESS [51]";

        internal const string Debit = "DEBIT [60]";

        internal const string Discover = "DISCOVER [52]";

        internal const string EnrouteDiners = "ENROUTE/DINERS [54]";

        internal const string Jcb = "JCB [55]";

        internal const string MasterCard = "MASTER CARD [49]";

        internal const string Visa = "VISA [50]";

        internal const string VisaDebit = "VISA DEBIT [68]";

        internal const string GiftCard = "Gift Card [80]";
    }

    internal class PaymentTransactionType
    {
        /// <summary>
        /// The values are plain ints, so the receipt switch maps any other value to "Unknown".
        /// </summary>
        internal const int Adjust = -1;

        internal const int Refund = 1;

        internal const int Sale = 2;

        internal const int Void = 3;
    }
}
