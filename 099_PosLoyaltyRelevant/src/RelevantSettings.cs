/*
 * Configured API key, base URL and POS discount id for rewards.
 */
namespace Pos.Loyalty.Relevant
{
    public class RelevantSettings
    {
        public string ApiKey { get; set; }

        public string BaseUrl { get; set; }

        public int DiscountId { get; set; }
    }
}
