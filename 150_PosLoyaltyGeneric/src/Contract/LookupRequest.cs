namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// Looks a member up by what was entered or scanned (IdentifierType and Value), or an offer
    /// code without a member, with the order the rewards are for.
    /// </summary>
    public class LookupRequest
    {
        public string IdentifierType { get; set; }
        public string Value { get; set; }
        public string OfferCode { get; set; }
        public Order Order { get; set; }
    }
}
