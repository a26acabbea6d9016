/*
 * Contract for redeeming loyalty rewards against an order, optionally all at once, with the
 * outcome reported as RedeemRewardsEnum. It also voids an add/redeem, given quantities keyed by
 * wallet code and a callback that builds wallet contents from the void request.
 */
#region Using Directives

using Syrator.Gift.Paytronix.Messages;
using System;
using System.Collections.Generic;
using Syrator.Gift.Paytronix.Structures;
using Pos.State;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Redeem
{
    public interface IPaytronixExternalLoyaltyTransactionRedeem
    {
        #region Interface Methods

        RedeemRewardsEnum RedeemRewards(Order order, string accountNumber, int currentEmployeeId, int currentTerminalId, List<wallet> wallets, bool applyAllRewards = false);

        void VoidAddRedeem(int currentEmployeeId, int currentTerminalId, long orderId, string printedCardNumber, Dictionary<int, decimal> quantityByWalletCode, Func<VoidAddRedeemRequest, List<walletContent>> getWalletContent);

        #endregion
    }

    public enum RedeemRewardsEnum
    {
        Success,
        CardProcessorCommunicationException,
        ClientException,
        Failure
    }
}
