/*
 * Holds the point-of-service condition codes that GetPointOfServiceConditionCode picks by merchant
 * account type (eCommerce or other) and by token use.
 */
namespace Syrator.Payment.Vantiv.Constants
{
    public class PosConditionCodeConstants
    {
        public const string EcommerceConditionCode = "4002000000";
        public const string EcommerceWithTokenConditionCode = "4002000500";

        public const string StandardConditionCode = "4000000000";
        public const string StandardWithTokenConditionCode = "4000000500";
    }

}
