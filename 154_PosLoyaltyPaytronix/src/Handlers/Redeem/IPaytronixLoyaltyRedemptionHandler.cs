/*
 * Contract for redeeming a wallet reward in two steps. RedeemRewardToPaytronix sends the
 * redemption and returns an AddRedeemResponse, which RedeemRewardToPos takes to apply a discount
 * to the order. ProcessRewardsEnum lists the reward-processing outcomes.
 */
#region Using Directives

using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Pos.State;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Redeem
{
    public interface IPaytronixLoyaltyRedemptionHandler
    {
        AddRedeemResponse RedeemRewardToPaytronix(int currentEmployeeId, int currentTerminalId, Order order, CardInfo cardInfo, wallet wallet, decimal quantity);

        bool RedeemRewardToPos(AddRedeemResponse addRedeemResponse, Order order, wallet wallet, rewardPoint rewardPoint, Discount discount, decimal quantity, string accountNumber);
    }

    public enum ProcessRewardsEnum
    {
        Success,
        EmptyRewards,
        InvalidWallet,
        InvalidDiscount,
        NotItemLevelDiscount,
        Failure
    }
}
