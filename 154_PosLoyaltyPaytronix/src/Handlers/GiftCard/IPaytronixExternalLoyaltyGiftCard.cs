/*
 * Contract for tendering an order balance from an account's stored value. TryApplyGiftCardResponse
 * lists the outcomes, such as a null order, a zero balance, an unavailable processor or zero
 * stored value.
 */
#region Using Directives

using Syrator.Gift.Paytronix.Messages.Guest;
using Pos.State;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.GiftCard
{
    public interface IPaytronixExternalLoyaltyGiftCard
    {
        TryApplyGiftCardResponse TryApplyGiftCard(Order order, decimal orderBalance, string accountNumber, BalanceInformation storedValueBalanceInformation);
    }

    public enum TryApplyGiftCardResponse
    {
        Success,
        OrderIsNull,
        ZeroOrderBalance,
        FailedToTender,
        InvalidSettings,
        ProcessorNotAvailable,
        StoredValueBalanceIsZero,
        Failure
    }

}
