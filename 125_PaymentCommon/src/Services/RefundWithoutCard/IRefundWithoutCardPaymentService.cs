/*
 * Chooses how to reverse a payment when no card is present, returning Void, Refund, None or
 * Failure. It also exposes a settable flag for whether refund without card is enabled.
 */
using Pos.State;
using Pos.State.Ordering;

namespace Payment.Common.Services.RefundWithoutCard
{
    public interface IRefundWithoutCardPaymentService
    {
        bool IsRefundWithoutCardEnabled { get; set; }

        RefundVoidTransactionType GetRefundWithoutCardTransactionType(Order order, IPayment payment, bool isNonCashEnabled = false);
        bool IsRefundPayment(IPayment payment);
        bool SuppressPaymentTypeForRefundWithoutCard(Order order);
    }
}
