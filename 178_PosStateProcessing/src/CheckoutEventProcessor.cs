/*
 * Checks out a till. Validate runs the checkout validator, then checks each tip payout's order,
 * payment or deposit and payment detail, and rejects tips that already have a payout till. Process
 * marks the till checked out with the declared cash and over/short, detaches it from its cash
 * drawer and its owner, processes the tip payouts and records a Checkout in the state. Till and
 * CheckoutTipPayouts expose the result to the caller once Process has run.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Ordering;
using Pos.State.TillManagement;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
    internal class CheckoutEventProcessor : EventProcessor
    {
        internal Till Till { get; private set; }
        internal List<CheckoutTipPayout> CheckoutTipPayouts { get; } = new List<CheckoutTipPayout>();
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly CheckoutEvent _checkoutEvent;
        /// <summary>
        /// Starts as the event's payouts; for states older than 15.0 ValidateTipPayouts replaces it
        /// with freshly calculated payouts, and Process then uses those.
        /// </summary>
        private List<CheckoutTipPayout> _tipPayouts;

        internal CheckoutEventProcessor(CheckoutEvent checkoutEvent, IState state, ILocationSettings settings)
        {
            _checkoutEvent = checkoutEvent;
            _tipPayouts = _checkoutEvent.TipPayouts;
            _settings = settings;
            _state = Guard.ArgumentNotNull(state, nameof(state));
        }

        /// <summary>
        /// Before version 18.0 the detail is looked up through EventProcessorHelper, and a missing
        /// one raises PaymentDetailNotFound; later versions defer to the state validator.
        /// </summary>
        private PaymentDetail GetValidOrderPaymentDetail(CheckoutTipPayout tipPayout, StateValidator stateValidator)
        {
            if (_state.CurrentStateVersion < 18.0m)
            {
                var orderPaymentDetail = EventProcessorHelper.GetCheckoutTipPayoutPaymentDetail(tipPayout,_state);

                if (orderPaymentDetail == null)
                {
                    throw new StateValidationException(StateValidationErrorCode.PaymentDetailNotFound);
                }

                return orderPaymentDetail;
            }

            return stateValidator.GetValidOrderPaymentDetail(tipPayout.OrderId, tipPayout.PaymentOrDepositId, tipPayout.PaymentDetailId);
        }

        protected override void Process()
        {
            var tillNumber = _checkoutEvent.TillNumber;
            // Till number 0 gets a new Till object that is not added to the state's tills, so the
            // updates below change no stored till.
            var till = tillNumber == 0 ? new Till() : _state.Tills[tillNumber];

            till.DeclaredCash = _checkoutEvent.DeclaredCash;
            till.OverShort = _checkoutEvent.OverShort;
            till.CheckedOut = true;
            till.CheckoutTime = _checkoutEvent.Created;
            till.CheckoutRequestedByEmployeeId = _checkoutEvent.RequestorEmployeeId;

            if (till.IsAssignedToCashDrawer)
            {
                var cashDrawerState = _state.GetCashDrawerState(till.CashDrawerId);
                cashDrawerState.TillNumber = 0;
                cashDrawerState.CurrentTill = null;
            }

            // Only a private till that has an owner is removed from that owner's till numbers.
            if (!till.IsPublic && till.OwnerEmployeeId != 0)
            {
                _state.GetEmployeeState(till.OwnerEmployeeId).TillNumbers.Remove(till.Number);
            }

            EventProcessorHelper.ProcessCheckoutTipPayouts(_tipPayouts, tillNumber, _state, _checkoutEvent.Created);

            var checkout = new Checkout(tillNumber, _tipPayouts);
            _state.AddCheckout(checkout);

            Till = till;
            // Callers receive the payouts that were actually processed, including any computed
            // during validation for older states.
            CheckoutTipPayouts.AddRange(_tipPayouts);
        }

        protected override void Validate()
        {
            // End of day counts as triggered when either the event says so or the state already
            // has an end-of-day run in progress.
            var validator = new CheckoutValidator(_checkoutEvent.TerminalId, _checkoutEvent.RequestorEmployeeId, _checkoutEvent.TillNumber,
                _checkoutEvent.DeclaredCash, _checkoutEvent.OverShort, _checkoutEvent.ApproverEmployeeId,
                _checkoutEvent.CheckoutType, (_checkoutEvent.EndOfDayTriggered || _state.EndOfDayRunning), _settings, _state);

            validator.Execute();

            ValidateTipPayouts();
        }

        private void ValidateTipPayouts()
        {
            if (_state.CurrentStateVersion < 15.0m)
            {
                var tipPayoutsTask = new CalculateCheckoutTipPayoutsTask(_state.Tills[_checkoutEvent.TillNumber], _state,
                   _settings);

                _tipPayouts = tipPayoutsTask.Execute();
            }

            var stateValidator = new StateValidator(_settings, _state);

            foreach (var tipPayout in _tipPayouts)
            {
                stateValidator.ValidateOrder(tipPayout.OrderId);

                PaymentDetail orderPaymentDetail;
                if (tipPayout.IsDeposit)
                {
                    stateValidator.ValidateOrderDeposit(tipPayout.OrderId, tipPayout.PaymentOrDepositId);
                    orderPaymentDetail = stateValidator.GetValidOrderDepositPaymentDetail(tipPayout.OrderId, tipPayout.PaymentOrDepositId, tipPayout.PaymentDetailId);
                }
                else
                {
                    stateValidator.ValidateOrderPayment(tipPayout.OrderId, tipPayout.PaymentOrDepositId);
                    orderPaymentDetail = GetValidOrderPaymentDetail(tipPayout, stateValidator);
                }

                // A payment detail that already carries a TipPaidOutTillNumber has had its tip
                // paid out, so paying it again is refused.
                if (orderPaymentDetail.TipPaidOutTillNumber != null)
                {
                    throw new StateValidationException(StateValidationErrorCode.TipAlreadyPaidOut);
                }
            }
        }
    }
}
