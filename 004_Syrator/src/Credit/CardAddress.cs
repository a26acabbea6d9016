namespace Syrator.Credit
{
    /// <summary>
    /// The card holder's billing address, sent for address verification.
    /// </summary>
    public class CardAddress
    {
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Country { get; set; }
    }
}
