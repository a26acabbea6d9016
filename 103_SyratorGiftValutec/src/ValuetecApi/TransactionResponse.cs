namespace Syrator.Gift.Valutec.ValuetecApi
{
    /// <summary>
    /// The web service's answer: whether it was authorized, the error text when not, the
    /// authorization code and the amounts as text.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:syrator:valutec:giftcards")]
    public class TransactionResponse
    {
        public bool Authorized { get; set; }
        public string ErrorMsg { get; set; }
        public string AuthorizationCode { get; set; }
        public string Balance { get; set; }
        public string CardAmountUsed { get; set; }
        public string Refund { get; set; }
    }
}
