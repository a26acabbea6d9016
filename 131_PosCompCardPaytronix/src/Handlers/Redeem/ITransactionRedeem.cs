namespace Pos.CompCard.Paytronix.Handlers.Redeem
{
    using System.Collections.Generic;
    using Syrator.Gift.Paytronix.Structures;

    /// <summary>
    /// Provides an interface used to get rewards from paytronix and apply them to an order.
    /// </summary>
    public interface ITransactionRedeem
    {
        #region Methods
        /// <summary>
        /// Connects to Paytronix to determine which rewards are available then applies eligible rewards.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="wallets">The wallets.</param>
        /// <param name="applyAllRewards">if set to <c>true</c> apply all eligible rewards. Otherwise, only apply the first one eligible.</param>
        /// <returns>The result of the redemption.</returns>
        RedeemRewardsEnum RedeemRewards(IOrder order, string accountNumber, int currentEmployeeId, int currentTerminalId,
                                             List<wallet> wallets, bool applyAllRewards = false);

        /// <summary>
        /// Connects to paytronix to void any rewards passed and update the applied flag to unapplied in local database.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="orderDiscountIds">The order discount identifiers.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="wallets">The wallets.</param>
        void VoidRewards(IOrder order, IEnumerable<int> orderDiscountIds, int currentEmployeeId, int currentTerminalId, List<wallet> wallets);

        /// <summary>
        /// Loads the and activates the Paytronix pre paid open prod gift card wallet.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <param name="wallet">The wallet.</param>
        /// <param name="cardNumber">The card number.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <returns>true to indicate a successful operation.</returns>
        bool LoadAndActivate(IOrder order, wallet wallet, string cardNumber, decimal amount,
                             int currentEmployeeId, int currentTerminalId);
        #endregion Methods
    }

    /// <summary>
    /// Provides a return value to the caller to give further information regarding method results.
    /// </summary>
    public enum ProcessRewardsEnum
    {
        /// <summary>
        /// The successful operation having been completed
        /// </summary>
        Success,

        /// <summary>
        /// The empty rewards returned
        /// </summary>
        EmptyRewards,

        /// <summary>
        /// The invalid wallet
        /// </summary>
        InvalidWallet,

        /// <summary>
        /// The invalid discount
        /// </summary>
        InvalidDiscount,

        /// <summary>
        /// The not item level discount
        /// </summary>
        NotItemLevelDiscount,

        /// <summary>
        /// The generic failure
        /// </summary>
        Failure
    }

    /// <summary>
    /// Provides a return value to the caller to give further information regarding method results.
    /// </summary>
    public enum RedeemRewardsEnum
    {
        /// <summary>
        /// The successful operation having been completed
        /// </summary>
        Success,

        /// <summary>
        /// A cardprocessor communications exception
        /// </summary>
        CardProcessorCommunicationException,

        /// <summary>
        /// A client exception
        /// </summary>
        ClientException,

        /// <summary>
        /// The failure
        /// </summary>
        Failure
    }
}
