namespace Syrator.Credit
{
    public class GiftCardTransactionInfo : CardTransactionInfo
    {
        public string Cvv { get; set; }
        public string ExpirationDate { get; set; }
        public string SecurityCode { get; set; }
        public string SecurityCodeResult { get; set; }
    }
}
