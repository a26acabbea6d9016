/*
 * Relative endpoint paths, each appended to VersionOnePrefix; GetCodeType's {codeType} placeholder
 * is filled in as a URL segment.
 */
namespace Pos.Loyalty.Relevant
{
    public class RelevantLoyaltyEndpoints
    {
        public const string VersionOnePrefix = "pos/v1/";
        public const string HealthCheck = "posLoyalty/getInfo";
        public const string RedeemReward = "reward";
        public const string SingleCheckUpload = "check/usercode";
        public const string GetCodeType = "code/{codeType}/type";
    }
}
