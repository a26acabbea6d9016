/*
 * Settings for the loyalty integration: two base URLs, a discount id, a location key, an optional
 * timeout and an offer-display switch.
 */
namespace Pos.Loyalty.Fenletec
{
    public class FenletecSettings
    {
        public string BaseUrl1 { get; set; }
        public string BaseUrl2 { get; set; }
        public int DiscountId { get; set; }
        public string LocationKey { get; set; }
        public int? Timeout { get; set; }
        public bool HideOfferDisplay { get; set; }
    }
}
