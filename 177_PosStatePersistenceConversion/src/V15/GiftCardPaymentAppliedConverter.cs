/*
 * Converts old apply-gift-card-payment and refund events into the current ApplyPaymentEvent. Two
 * small interfaces let the generic base read the old event's typed Payment and its terminal
 * transaction number. The shared gift card converter builds ApplyGiftCardPaymentInfo from the card
 * and payment fields and uses AuthorizedAmount as the amount. The refund converter negates that
 * amount for refunded payments.
 */
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.Data;
using Pos.Security;

namespace Pos.State.Persistence.Conversion.V15
{
    internal interface ITerminalTransactionNumberEvent
    {
        short TerminalTransactionNumber { get; }
    }

    internal interface IApplyPaymentOrRefundEvent<T>
        where T : Payment
    {
        T Payment { get; }
    }

    internal class GiftCardPaymentAppliedConverter : GiftCardPaymentOrRefundAppliedConverter<ApplyGiftCardPaymentEvent>
    {
    }

    /// <summary>
    /// Requires the event to expose both a GiftCardPayment and a terminal transaction number,
    /// because GetAdditionalInfo reads both.
    /// </summary>
    internal class GiftCardPaymentOrRefundAppliedConverter<T> : PaymentOrRefundAppliedConverter<T, GiftCardPayment>
        where T : EventBase, IApplyPaymentOrRefundEvent<GiftCardPayment>, ITerminalTransactionNumberEvent, new()
    {
        protected override ApplyPaymentInfo GetAdditionalInfo(T oldEvent)
        {
            GiftCardPayment oldPayment = oldEvent.Payment;
            GiftCard card = oldPayment.Card;
         
            // TerminalTransactionNumber comes from the event, not the payment. ProcessTime is
            // narrowed from long to int, as in OrderPaymentIntercept.
            return new ApplyGiftCardPaymentInfo(
                oldPayment.AccountType,
                card.Number,
                oldPayment.CardPresent,
                oldPayment.AuthCode,
                oldPayment.RefNo,
                oldPayment.AdditionalData,
                oldPayment.BalanceRemaining,
                oldEvent.TerminalTransactionNumber,
                (int)oldPayment.ProcessTime,
                card.CVVData,
                card.Expiration,
                card.SecurityCode);
        }

        protected override decimal GetAmount(GiftCardPayment payment)
        {
            return payment.AuthorizedAmount;
        }
    }

    internal class GiftCardRefundAppliedConverter : GiftCardPaymentOrRefundAppliedConverter<ApplyGiftCardRefundEvent>
    {
        protected override decimal GetAmount(GiftCardPayment payment)
        {
            decimal amount = base.GetAmount(payment);

            // Refunded is one bit of a flags value, so other flags may also be set. A refunded
            // payment authorized for 25.00 yields -25.00, while zero or an already negative amount
            // is left as it is.
            if (payment.State.HasFlag(OrderPaymentState.Refunded) && amount > 0)
            {
                amount = amount * -1;
            }

            return amount;
        }
    }
}
