namespace Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.Constants
{
    /// <summary>
    /// Card types that BraraVo returns in CardType element (CardInfo section)
    /// </summary>
    internal class CardTypeConstants
    {
        /// <summary>
        /// Matched against the CardType value the terminal returns, so the strings must stay exact.
        /// </summary>
        public const string AMEX = "AMEX"; //Represents an AMEX BIN
        public const string VISA = "VISA"; //Represents a VISA BIN
        /// <summary>
        /// MasterCard arrives as "M/C", not the full name.
        /// </summary>
        public const string MASTERCARD = "M/C"; //Represents a MasterCard BIN
        public const string DCLB = "DCLB"; //Represents a Diner’s Club BIN   
        public const string DCVR = "DCVR"; //Represents a Discover BIN
        public const string JCB = "JCB"; //Represents a JCB BIN
        public const string DEBIT = "DEBIT"; //Represents a DEBIT BIN
        public const string OTHER = "OTHER"; //Represents an unknown BIN   
        public const string UNDETERMINED = "UNDETERMINED"; //Represents an undetermined BIN
    }
}
