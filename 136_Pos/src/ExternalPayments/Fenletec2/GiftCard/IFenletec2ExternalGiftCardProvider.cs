/*
 * Declares the gift card provider contract, which covers a readiness check, applying a card to an
 * order and message lookup, plus the result codes ApplyGiftCard returns.
 */
using Pos.State;
using Pos.State.Ordering;

namespace Pos.ExternalPayments.Fenletec2.GiftCard
{
    public interface IFenletec2ExternalGiftCardProvider
    {

        bool IsGiftProcessorConfigured(long orderId);

        Fenletec2GiftCardResponse ApplyGiftCard(Order order, Pos.State.Ordering.GiftCard giftCard, decimal paymentAmount, decimal tipAmount);

        string GetGiftCardFailureMessage(Fenletec2GiftCardResponse response);
    }

    public enum Fenletec2GiftCardResponse
    {
        Success = 0,
        OrderIsNull = 1,
        TillNotAssinged = 2,
        FailedToTender = 3,
        InvalidSettings = 4,
        ProcessorNotAvailable = 5,
        /// <summary>
        /// Failure takes the implicit value 6, one past ProcessorNotAvailable.
        /// </summary>
        Failure
    }
}
