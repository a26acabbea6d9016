/*
 * Applies the loyalty awards earned on the order being closed, for a customer who is already
 * assigned, without prompting. The constructor narrows the supplied awards to those that are
 * available and not pending redemption. GetApplicableAwards keeps only the non-discount awards
 * earned on this order, and PromptForAwardsToApply accepts all of them for the base Execute to
 * redeem.
 */
using System.Collections.Generic;
using System.Linq;
using Payment.Common;
using Pos.Client;
using Pos.Common;
using Pos.Historical;
using Pos.Loyalty;
using Pos.State;
using Pos.Windows.Controls;

namespace Pos.Windows.Ordering.OperationHandlers
{
    /// <summary>
    /// Encapsulates the user interaction to redeem Syrator loyalty rewards
    /// when closing an order in which a customer is already assigned
    /// </summary>
    internal class RedeemSyratorLoyaltyRewardsClosingOrderOperationHandler : RedeemSyratorLoyaltyRewardsOperationHandler
    {
        private readonly IEnumerable<LoyaltyAward> _awards;


        internal RedeemSyratorLoyaltyRewardsClosingOrderOperationHandler(Customer customer, Pos.State.Order order,
            IEnumerable<LoyaltyAward> availableAwards, IGiftCardService giftCardService)
            : base(customer, order, giftCardService)
        {
            // Where and OrderBy are deferred, so the availability checks run each time
            // GetApplicableAwards enumerates _awards, not here.
            _awards = GetOnlyAvailableForRedemption(availableAwards);
        }

        protected override List<LoyaltyAward> GetApplicableAwards()
        {
            return _awards.Where(x =>
            {
                if (x.EarnedOrderId != this.Order.Id)
                {
                    return false;
                }

                var reward = PosWindowsClient.ClientInterface.LoyaltyRewards.GetById(x.RewardId);

                return reward != null && reward.Type != RewardType.Discount;
            }).ToList();
        }

        protected override List<LoyaltyAward> PromptForAwardsToApply(List<LoyaltyAward> autoAppliedAwards = null,
            List<LoyaltyAward> optionalAwards = null)
        {
            var acceptedRewards = new List<LoyaltyAward>();

            if (autoAppliedAwards != null)
            {
                acceptedRewards.AddRange(autoAppliedAwards);
            }

            if (optionalAwards != null)
            {
                acceptedRewards.AddRange(optionalAwards);
            }

            return acceptedRewards;
        }
    }
}
