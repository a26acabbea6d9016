/*
 * Declares one operation that redeems rewards on an order for the given account info.
 */
using Pos.Loyalty.Core;
using Pos.State;

namespace Pos.Loyalty.SessionM.Handlers.Redeem
{
  public interface IRedeemHandler
  {
    void RedeemRewards(Order order, LoyaltyAccountInfo accountInfo);
  }
}
