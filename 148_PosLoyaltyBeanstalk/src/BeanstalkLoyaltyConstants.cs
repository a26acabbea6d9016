/*
 * String constants for the Beanstalk loyalty code; the proxy compares response CustomMessage and
 * Success strings with several of them to decide whether a call succeeded.
 */
namespace Pos.Loyalty.Beanstalk
{
    public class BeanstalkLoyaltyConstants
    {
        public const string BeanstalkPrefix = "BeanstalkLoyalty_";
        public const string MemberNotExist = "MEMBER_NOT_EXIST";
        public const string MemberNotFound = "MEMBER_NOT_FOUND";
        public const string MemberOfferUnredeemed = "MEMBERS_OFFER_UNREDEEMED";
        public const string RedeemedOfferIds = "RedeemedOfferIds";
        public const string RedeemedSuccess = "REDEEMED_SUCCESS";
        public const string Success = "SUCCESS";
        public const string True = "true";
    }
}
