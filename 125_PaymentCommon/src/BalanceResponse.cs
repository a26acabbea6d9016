namespace Payment.Common
{
    /// <summary>
    /// A gift card balance inquiry's answer: the card's balance and the processor's custom receipt
    /// display text, when it sent one.
    /// </summary>
    public class BalanceResponse
    {
        public decimal Balance { get; set; }
        public string CustomDisplay { get; set; }
    }
}
