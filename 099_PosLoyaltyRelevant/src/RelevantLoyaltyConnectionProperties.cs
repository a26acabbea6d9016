/*
 * Copies the base URL and API key from settings; the REST client factory uses the address, and the
 * proxy uses the key.
 */
using Pos.Loyalty.Core;

namespace Pos.Loyalty.Relevant
{
    public class RelevantLoyaltyConnectionProperties : LoyaltyConnectionProperties
    {
        public string BaseAddress { get; set; }

        public string ApiKey { get; set; }

        public RelevantLoyaltyConnectionProperties(RelevantSettings relevantSettings)
        {
            this.BaseAddress = relevantSettings.BaseUrl;
            this.ApiKey = relevantSettings.ApiKey;
        }
    }
}
