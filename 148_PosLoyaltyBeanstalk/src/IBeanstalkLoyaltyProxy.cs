/*
 * Declares the loyalty operations a caller relies on: activating a member by phone, looking up a
 * member, finalizing a check, and redeeming or reversing offers.
 */
using Pos.Loyalty.Beanstalk.Models;

namespace Pos.Loyalty.Beanstalk
{
    public interface IBeanstalkLoyaltyProxy
    {
        bool ActivateAccount(string memberPhone);
        BeanstalkTransactionResult FinalizeCheck(FinalizeCheckRequest request);
        Models.BeanstalkMember LookupCustomer(string memberIdentifier);
        bool RedeemReward(string customerAccountNumber, string orderId, int[] offersToRedeem);
        BeanstalkTransactionResult UnredeemReward(int offerId);
    }
}
