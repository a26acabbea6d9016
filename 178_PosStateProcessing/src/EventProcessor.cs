/*
 * Holds the base processor contract, whose Execute runs Validate before Process, and static
 * helpers for checkout tip payouts. ProcessCheckoutTipPayouts resolves each payout's payment from
 * either a deposit or a direct payment, then finds its detail. Below state version 18 the detail
 * comes from GetCheckoutTipPayoutPaymentDetail; from 18 on it must match PaymentDetailId exactly.
 * Each detail found is stamped with the paying-out till, and its order's ModifiedTime is set to
 * the checkout time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.State.TillManagement;
using Pos.State.Ordering;

namespace Pos.State.Processing
{
    /// <summary>
    /// Processes an event.
    /// </summary>
    public abstract class EventProcessor : IEventProcessor
    {
        #region Methods
        #region Protected

        protected abstract void Process();

        protected abstract void Validate();

        #endregion
        #region Public

        /// <summary>
        /// Virtual, so a subclass can change the sequence; the shown processors rely on this
        /// validate-then-process order.
        /// </summary>
        public virtual void Execute()
        {
            Validate();
            Process();
        }

        #endregion
        #endregion
    }

    internal static class EventProcessorHelper
    {
        /// <summary>
        /// Only defined below state version 18. It returns the first detail, in the payment's own
        /// order, whose id is at least PaymentDetailId and that is not an Adjust. For example,
        /// details 3 (Adjust) and 4 with a requested id of 3 give detail 4. If no detail qualifies
        /// it returns null; from version 18 it throws.
        /// </summary>
        internal static PaymentDetail GetCheckoutTipPayoutPaymentDetail(CheckoutTipPayout tipPayout, IState state)
        {
            Order order = state.Orders[tipPayout.OrderId];
            IPayment payment = tipPayout.IsDeposit
                ? order.Deposits.GetById(tipPayout.PaymentOrDepositId).Payment
                : order.GetPaymentById(tipPayout.PaymentOrDepositId);

            if (state.CurrentStateVersion < 18.0m)
            {
                foreach (PaymentDetail paymentDetail in payment.Details)
                {
                    if (paymentDetail.Id >= tipPayout.PaymentDetailId && 
                        paymentDetail.AdjustmentType != PaymentDetailAdjustmentType.Adjust)
                    {
                        return paymentDetail;
                    }
                }
                return null;
            }
            throw new InvalidOperationException();
        }
        
        internal static void ProcessCheckoutTipPayouts(
            IEnumerable<CheckoutTipPayout> tipPayouts,
            int? tillNumber,
            IState state,
            DateTime checkoutTime)
        {
            // Process the checkout tip payouts.
            foreach (CheckoutTipPayout tipPayout in tipPayouts)
            {
                Order order = state.Orders[tipPayout.OrderId];

                IPayment payment;
                if (tipPayout.IsDeposit)
                {
                    payment = order.Deposits.GetById(tipPayout.PaymentOrDepositId).Payment;
                }
                else
                {
                    payment = order.GetPaymentById(tipPayout.PaymentOrDepositId);
                }

                PaymentDetail paymentDetail;
                if (state.CurrentStateVersion < 18.0m)
                {
                    paymentDetail = GetCheckoutTipPayoutPaymentDetail(tipPayout, state);
                    if (paymentDetail == null)
                    {
                        throw new InvalidOperationException(); // This should not happen.
                    }
                }
                else
                {
                    // From version 18 the detail must carry exactly PaymentDetailId;
                    // SingleOrDefault throws if two share it.
                    paymentDetail = payment.Details.SingleOrDefault(i => i.Id == tipPayout.PaymentDetailId);
                }

                // tillNumber is nullable, so a null argument records no paying-out till.
                paymentDetail.TipPaidOutTillNumber = tillNumber;
                order.ModifiedTime = checkoutTime;
            }
        }
    }
}
