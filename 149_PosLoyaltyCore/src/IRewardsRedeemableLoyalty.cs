/*
 * Optional capability for providers that can redeem rewards against an order's account.
 */
using Pos.State;

namespace Pos.Loyalty.Core
{
	public interface IRewardsRedeemableLoyalty
	{
		void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo);
	}
}
