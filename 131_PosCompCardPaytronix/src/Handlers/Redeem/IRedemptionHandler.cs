namespace Pos.CompCard.Paytronix.Handlers.Redeem
{
    using Syrator.Gift.Paytronix;
    using Syrator.Gift.Paytronix.Messages;
    using Syrator.Gift.Paytronix.Structures;

    /// <summary>
    /// Interface that allows redeeming CompCard rewards from Paytronix.
    /// </summary>
    public interface IRedemptionHandler
    {
        /// <summary>
        /// Redeems the passed CompCard rewards to POS order from Paytronix.
        /// </summary>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="order">The order that has rewards to be redeemed.</param>
        /// <param name="cardInfo">The card information.</param>
        /// <param name="wallet">The wallet object.</param>
        /// <param name="quantity">The quantity to reward.</param>
        /// <returns>
        /// The response from Paytronix.
        /// </returns>
        AddRedeemResponse RedeemCompRewards(int currentEmployeeId, int currentTerminalId, IOrder order, CardInfo cardInfo,
                                                wallet wallet, decimal quantity);

        /// <summary>
        /// Issues a Load (Add Load Amount) request and an activation call to Paytronix.
        /// </summary>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="order">The order.</param>
        /// <param name="cardInfo">The card information.</param>
        /// <param name="wallet">The wallet.</param>
        /// <param name="quantity">The quantity.</param>
        /// <returns>
        /// The response from Paytronix.
        /// </returns>
        AddRedeemResponse LoadActivateCompCard(int currentEmployeeId, int currentTerminalId, IOrder order, CardInfo cardInfo,
                                                wallet wallet, decimal quantity);

        /// <summary>
        /// Apply the discount to the given order as a comp card reward.
        /// </summary>
        /// <param name="addRedeemResponse">The redeem response.</param>
        /// <param name="order">The order.</param>
        /// <param name="wallet">The wallet.</param>
        /// <param name="rewardPoint">The reward point.</param>
        /// <param name="discount">The discount.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <returns>true if errors occurred, false otherwise.</returns>
        bool ApplyRewardToPos(AddRedeemResponse addRedeemResponse, IOrder order, wallet wallet, rewardPoint rewardPoint,
                                Discount discount, decimal quantity, string accountNumber);
    }
}
