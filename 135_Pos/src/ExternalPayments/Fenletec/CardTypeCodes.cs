namespace Pos.ExternalPayments.Fenletec
{
    /// <summary>
    /// Three-letter card type codes; JCB and JBC differ only in letter order, so compare them
    /// exactly.
    /// </summary>
    public class CardTypeCodes 
    {
        public const string VIC = "VIC"; //VISA (Credit)
        public const string MCC = "MCC"; //MasterCard (Credit)
        public const string AXC = "AXC"; //American Express (Credit)
        public const string DCC = "DCC"; //Discover (Credit)
        public const string NVC = "NVC"; //Interac (Debit)
        public const string JCB = "JCB"; //Japanese Credit Bank (Credit)
        public const string JBC = "JBC"; //GpayJBC (Credit)
    }
}
