/*
 * Declares the result codes and the contract for checking gift processor readiness, applying a
 * gift card payment, and mapping results to messages.
 */
using Pos.State;
using Pos.State.Ordering;

namespace Pos.ExternalPayments.Fenletec.GiftCard
{
    /// <summary>
    /// Success is 0 and the rest count up in declared order, so TipsNotEnabledForTender is 7.
    /// </summary>
    public enum FenletecGiftCardResponse
    {
        Success = 0,
        OrderIsNull,
        TillNotAssinged,
        FailedToTender,
        InvalidSettings,
        ProcessorNotAvailable,
        Failure,
        TipsNotEnabledForTender
    }
    public interface IFenletecExternalGiftCardProvider
    {
        bool IsGiftProcessorConfigured(long orderId);
        FenletecGiftCardResponse ApplyGiftCard(Order order, Pos.State.Ordering.GiftCard giftCard, decimal paymentAmount, decimal tipAmount);
        string GetGiftCardFailureMessage(FenletecGiftCardResponse response);
    }
}
