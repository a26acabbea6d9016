
/*
 * A settings bag of plain get/set properties for the loyalty provider connection and its
 * discounts. Nothing here validates values, and OfflineDiscountId is nullable, so it may be
 * absent.
 */
namespace Pos.Loyalty.SessionM.Models
{
    public class SessionMLoyaltyProviderModel
    {
        public string BaseUrl { get; set; }

        public string ClientID { get; set; }

        public string StoreID { get; set; }

        public string APIKey { get; set; }

        public string ClientSecret { get; set; }

        public int DiscountId { get; set; }

        public int? OfflineDiscountId { get; set; }

        public string OfflineDiscountMessage { get; set; }

        public string QrCodeUrlOverride { get; set; }
    }
}
