/*
 * Result holder pairing a numeric status code with description text and an API version string.
 */
namespace Pos.Loyalty.Relevant.Entity
{
    public class PosLoyaltyGetInfoResult
    {
        public int StatusCode { get; set; }

        public string ResultDescription { get; set; }

        public string ApiVersion { get; set; }
    }
}
