/*
 * Holds the settings for a LevelUp payment connection as get-only properties, each set once from
 * the matching constructor argument, so they cannot change after construction.
 */
using Pos.ExternalPayments;

namespace Pos.ExternalPayments.LevelUp
{
    public class LevelUpConnectionProperties : ExternalPaymentConnectionProperties
    {
        public string ApiKey { get; }

        public string ClientSecret { get;  }

        /// <summary>
        /// Nullable, unlike LocationId, so a connection can be built with no discount given.
        /// </summary>
        public int? DiscountId { get;  }

        public int LocationId { get;  }

        public string MerchantToken { get; }


        public string Url { get; }

        public LevelUpConnectionProperties(string apiKey, string clientSecret, int? discountId, int locationId, string merchantToken, string url)
        {
            ApiKey = apiKey;
            ClientSecret = clientSecret;
            DiscountId = discountId;
            LocationId = locationId;
            MerchantToken = merchantToken;
            Url = url;
        }
    }
}
