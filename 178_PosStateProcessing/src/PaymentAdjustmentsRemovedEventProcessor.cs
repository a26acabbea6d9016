/*
 * Reverses payment adjustments on a gift card payment by adding one new Adjust detail that carries
 * the negated amount and tip. Validate runs RemovePaymentAdjustmentsValidator, then loads the
 * order and payment into _order and _payment and rejects a new detail id that is already present.
 * Validate must therefore run before Process, which relies on those fields. Process sums what is
 * reversed, records the new detail and checks the terminal transaction number. Only when the
 * amount is non-zero does it update the till, order totals, change and balance, and it always
 * flags the order as modified.
 */
using Pos.Settings;
using Pos.State.Ordering;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Utilities;
using System;
using System.Linq;

namespace Pos.State.Processing
{
    internal class PaymentAdjustmentsRemovedEventProcessor : EventProcessor
    {
        /// <summary>
        /// _amount and _tip start at zero and only accumulate negated detail values inside Process.
        /// </summary>
        private decimal _amount;
        private readonly int _employeeId;
        private readonly int _newPaymentDetailId;
        private Order _order;
        private readonly long _orderId;
        private GiftCardPayment _payment;
        private readonly int _paymentDetailId;
        private readonly int _paymentId;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
        private readonly short _terminalTransactionNumber;
        private readonly int _tillNumber;
        private readonly DateTime _time;
        private decimal _tip;

        internal PaymentAdjustmentsRemovedEventProcessor(
           int terminalId,
           int employeeId,
           long orderId,
           int paymentId,
           int paymentDetailId,
           int newPaymentDetailId,
           int tillNumber,
           DateTime time,
           short terminalTransactionNumber,
           IState state,
           ILocationSettings settings,
           StateProcessor stateProcessor)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _paymentDetailId = paymentDetailId;
            _paymentId = paymentId;
            _newPaymentDetailId = newPaymentDetailId;
            _tillNumber = tillNumber;
            _time = time;
            _terminalTransactionNumber = terminalTransactionNumber;
            _settings = Guard.ArgumentNotNull(settings, nameof(settings));
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _stateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
        }

        protected override void Process()
        {
            // This lookup is used only to read the details being reversed; the new detail is added
            // to the _payment loaded during Validate.
            var originalPayment = _state.Orders.GetById(_orderId).GetPaymentById(_paymentId);

            // Adjust order total based upon type of payment adjustment being removed
            if (_state.CurrentStateVersion >= 31.4m)
            {
                // From state version 31.4 on, only the detail named by the event is reversed. A
                // detail with amount 5.00 and tip 1.00 gives _amount -5.00 and _tip -1.00.
                var paymentDetail = originalPayment.Details.FirstOrDefault(i => i.Id == _paymentDetailId);
                _amount -= paymentDetail.Amount;
                _tip -= paymentDetail.TipAmount;
            }
            else
            {
                // Reverse out value of payment adjustments
                foreach (var adjustment in originalPayment.Details.Where(i =>
                                                                         i.AdjustmentType ==
                                                                         PaymentDetailAdjustmentType.Adjust))
                {
                    // Older states reverse every Adjust detail at once, so adjustments of 5.00 and
                    // -2.00 give _amount -3.00.
                    _amount -= adjustment.Amount;
                    _tip -= adjustment.TipAmount;
                }
            }

            // Now log that the adjustment removal was accepted and make the adjustment entry
            var newPaymentDetail = new GiftCardPaymentDetail(
               PaymentDetailAdjustmentType.Adjust,
               _newPaymentDetailId,
               _amount,
               _employeeId,
               _time,
               _tillNumber,
               _tip,
               null,
               0,
               null,
               null,
               null,
               true);

            // The detail is built with the Adjust type, the new id supplied by the event, and the
            // summed negated amount and tip.
            _payment.AddDetail(newPaymentDetail);

            // A zero terminal transaction number skips the check.
            if (_terminalTransactionNumber != 0)
            {
                _stateProcessor.CheckTerminalTransactionNumber(_payment.AccountType, _terminalId, _terminalTransactionNumber);
            }

            // A reversal that only touches the tip leaves the amount at zero and skips the till
            // and order total updates, but the order is still flagged as modified below.
            if (_amount != decimal.Zero)
            {
                UpdateTotals();
            }

            _stateProcessor.OnOrderModified(_order, _time);
        }

        private void UpdateTotals()
        {
            // Till tender totals are only touched when a till is given. _amount is already
            // negative, so adding it lowers the till.
            if (_tillNumber != 0)
            {
                var tender = _settings.Tenders.GetById(_payment.TenderId);
                _state.Tills.GetByNumber(_tillNumber).AddTenderTotals(_payment.TenderId, _amount, tender.Type);
            }

            // Totals are recomputed before change is redistributed, and the balance is updated
            // last, so each step sees the result of the one before.
            _order.UpdateTotals(_state, _settings);
            _stateProcessor.RedistributeChange(_order, _employeeId, _time, _terminalId);
            _order.UpdateBalance(_settings);
        }

        protected override void Validate()
        {
            var paymentAdjustmentsRemovedEventValidator = new RemovePaymentAdjustmentsValidator(
               _terminalId,
               _employeeId,
               _orderId,
               _paymentId,
               _paymentDetailId,
               _tillNumber,
               _settings,
               _state);

            paymentAdjustmentsRemovedEventValidator.Execute();

            // The above should have taken care of this but we need to handle any race conditions.
            _order = _state.Orders.GetById(_orderId);
            // The cast expects a gift card payment and throws InvalidCastException for any other
            // payment type.
            _payment = (GiftCardPayment) _order.GetPaymentById(_paymentId);

            // A new detail id that already exists on the payment is rejected with DuplicateId
            // before Process adds anything.
            if (_payment.Details.Any(i => i.Id == _newPaymentDetailId))
            {
                throw new StateValidationException(StateValidationErrorCode.DuplicateId);
            }
        }
    }
}
