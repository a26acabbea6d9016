/*
 * Declares refund-without-card helpers and the RefundVoidTransactionType result shared with
 * IRefundWithoutCardPaymentService.
 */
using Pos.State;
using Pos.State.Ordering;

namespace Payment.Common.Services.RefundWithoutCard
{
    public interface IRefundWithoutCardHelper
    {
        /// <summary>
        /// isNonCashAdjustmentEnabled defaults to false, so callers must pass the flag explicitly
        /// to include the adjustment.
        /// </summary>
        decimal CalculateRefundAmount(Order order, IPayment payment, bool isNonCashAdjustmentEnabled = false);

        void DisplayValidationMessage(string message);

        RefundVoidTransactionType GetRefundOption();

        bool IsValidTenderType(int tenderId, decimal orderId);
    }

    public enum RefundVoidTransactionType
    {
        Void,
        Refund,
        None,
        Failure
    }
}
