/*
 * Records an adjustment to an existing order payment by appending a new payment detail that holds
 * only the change in amount and tip, then updating till tender totals and the order's totals and
 * balance. Validate runs the AdjustPaymentValidator, loads the order and payment into fields, and
 * settles the detail id and till number. Process reads those fields, so it depends on Validate
 * having run first. Process works out the differences, has GeneratePaymentDetail build a detail
 * subclass that matches the payment type, checks the terminal transaction number for card
 * payments, calls UpdateTotals and then reports the order as modified.
 */
using System;
using System.Linq;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.State.Ordering.Payments.PaymentDetails;
using Pos.State.Validation;
using Pos.State.Validation.Operations;
using Pos.Utilities;

namespace Pos.State.Processing
{
    internal class AdjustPaymentEventProcessor : EventProcessor
    {
        private readonly AdjustPaymentInfo _additionalInfo;
        /// <summary>
        /// A null amount leaves the payment amount alone, so only the tip changes and
        /// _paymentDifference stays 0.
        /// </summary>
        private readonly decimal? _amount;

        private readonly int _employeeId;
        private Order _order;
        private readonly long _orderId;

        private readonly DateTime _paymentAdjustedTime;
        private IPayment _payment;
        /// <summary>
        /// Not readonly, because ValidatePaymentDetailId may replace the supplied id with the
        /// payment's next detail id for older state versions.
        /// </summary>
        private int _paymentDetailId;
        private readonly int _paymentId;
        private readonly string _newReferenceNumber;

        /// <summary>
        /// Signed change from the current payment amount to the requested amount; negative when the
        /// amount goes down.
        /// </summary>
        private decimal _paymentDifference;

        private readonly Settings.ILocationSettings _settings;
        private readonly IState _state;
        private readonly StateProcessor _stateProcessor;
        private readonly int _terminalId;
        private readonly short _terminalTransactionNumber;
        /// <summary>
        /// Not readonly, because Validate fills it from the payment's first detail when the state
        /// version is below 15 and no till was given.
        /// </summary>
        private int _tillNumber;

        private readonly decimal _tipAmount;
        /// <summary>
        /// Signed change from the current tip to _tipAmount; it is always computed, even when
        /// _amount is null.
        /// </summary>
        private decimal _tipDifference;

        /// <summary>
        /// Gets the payment detail.
        /// </summary>
        internal PaymentDetail PaymentDetail { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustPaymentEventProcessor"/> class.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <param name="paymentId">The payment id.</param>
        /// <param name="paymentDetailId">The payment detail id.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="tipAmount">The tip amount.</param>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="terminalId">The terminal id.</param>
        /// <param name="newReferenceNumber">The new reference number.</param>
        /// <param name="terminalTransactionNumber">The terminal transaction number.</param>
        /// <param name="paymentAdjustedTime">The time the payment was adjusted.</param>
        /// <param name="tillNumber">The till number on which the payment was made.</param>
        /// <param name="additionalInfo">The additional info.</param>
        /// <param name="state">The state.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="stateProcessor">The state processor.</param>
        internal AdjustPaymentEventProcessor(long orderId, int paymentId, int paymentDetailId, decimal? amount, decimal tipAmount,
            int employeeId, int terminalId, string newReferenceNumber, short terminalTransactionNumber, DateTime paymentAdjustedTime,
            int tillNumber, AdjustPaymentInfo additionalInfo, IState state, Settings.ILocationSettings settings,
            StateProcessor stateProcessor)
        {
            this._additionalInfo = additionalInfo;
            this._orderId = orderId;
            this._paymentId = paymentId;
            this._paymentDetailId = paymentDetailId;
            this._amount = amount;
            this._tipAmount = tipAmount;
            this._employeeId = employeeId;
            this._settings = settings;
            this._terminalId = terminalId;
            this._newReferenceNumber = newReferenceNumber;
            this._terminalTransactionNumber = terminalTransactionNumber;
            this._paymentAdjustedTime = paymentAdjustedTime;
            this._tillNumber = tillNumber;
            // Only state and stateProcessor go through Guard; the other arguments are stored as
            // given.
            this._state = Guard.ArgumentNotNull(state, nameof(state));
            this._stateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
        }

        /// <summary>
        /// Generates the payment detail.
        /// </summary>
        private void GeneratePaymentDetail()
        {
            PaymentDetail paymentDetail;
            // Each branch builds an Adjust detail that carries the differences rather than the new
            // totals, so the payment's history keeps the original amounts.
            switch (_payment.Type)
            {
                case PaymentType.CreditCard:
                    {
                        paymentDetail = new CreditCardPaymentDetail(PaymentDetailAdjustmentType.Adjust, _paymentDetailId,
                            _paymentDifference,
                            _employeeId,
                            _paymentAdjustedTime,
                            _tillNumber,
                            _tipDifference, null,
                            null,
                            null, 0, null, _newReferenceNumber, null, null, null);
                        break;
                    }
                case PaymentType.Ebt:
                    {
                        paymentDetail = new EbtCardPaymentDetail(PaymentDetailAdjustmentType.Adjust, _paymentDetailId,
                            _paymentDifference,
                            _employeeId,
                            _paymentAdjustedTime,
                            _tillNumber,
                            _tipDifference, null,
                            null, 0, null, _newReferenceNumber);
                        break;
                    }
                case PaymentType.Debit:
                    {
                        paymentDetail = new DebitPaymentDetail(PaymentDetailAdjustmentType.Adjust, _paymentDetailId,
                            _paymentDifference,
                            _employeeId,
                            _paymentAdjustedTime,
                            _tillNumber,
                            _tipDifference, null,
                            null);
                        break;
                    }

                // These payment types need no card-specific data, so the base PaymentDetail is
                // enough.
                case PaymentType.Cash:
                case PaymentType.Other:
                case PaymentType.StoreValue:
                case PaymentType.MoneyTransfer:
                    {
                        paymentDetail = new PaymentDetail(PaymentDetailAdjustmentType.Adjust, _paymentDetailId, _paymentDifference,
                            _employeeId, _paymentAdjustedTime, _tillNumber, _tipDifference);
                        break;
                    }

                case PaymentType.GiftCard:
                    // The as cast gives null for any other info type; then the authorization code
                    // and additional data are null and the reference falls back to
                    // _newReferenceNumber.
                    var info = this._additionalInfo as AdjustGiftCardPaymentInfo;
                    paymentDetail = new GiftCardPaymentDetail(PaymentDetailAdjustmentType.Adjust, _paymentDetailId,
                        _paymentDifference,
                        _employeeId,
                        _paymentAdjustedTime,
                        _tillNumber,
                        _tipDifference, info?.AuthorizationCode,
                        0, info?.ReferenceNumber ?? _newReferenceNumber, info?.AdditionalData, null);
                    break;

                default:
                    // Payment types not listed above cannot be adjusted and end processing here.
                    throw new NotSupportedException();
            }

            // The detail is attached to the payment first and then exposed through PaymentDetail,
            // so callers can read it once processing finishes.
            this._payment.AddDetail(paymentDetail);
            this.PaymentDetail = paymentDetail;
        }

        /// <summary>
        /// Processes the event.
        /// </summary>
        protected override void Process()
        {
            // The current values are captured before GeneratePaymentDetail adds the new detail, so
            // the differences are measured against the state before the adjustment.
            var preExistingAmount = _payment.Amount;
            var preExistingTipAmount = _payment.TipAmount;

            if (this._amount != null)
            {
                // Example: an existing amount of 20.00 and a requested amount of 25.00 give a
                // difference of 5.00.
                this._paymentDifference = this._amount.Value - preExistingAmount;
            }

            this._tipDifference = this._tipAmount - preExistingTipAmount;

            this.GeneratePaymentDetail();
            // A transaction number of 0 skips the terminal check, and only credit card and gift
            // card payments are checked.
            if (this._terminalTransactionNumber != 0)
            {
                if (this._payment.Type == PaymentType.CreditCard)
                {
                    var ccPayment = (CreditCardPayment)this._payment;
                    this._stateProcessor.CheckTerminalTransactionNumber(ccPayment.AccountType, this._terminalId,
                        this._terminalTransactionNumber);
                }
                else if (this._payment.Type == PaymentType.GiftCard)
                {
                    var giftInfo = this._additionalInfo as AdjustGiftCardPaymentInfo;
                    var giftPayment = (GiftCardPayment)this._payment;
                    // A transaction number in the gift card info takes precedence over the one
                    // passed to the constructor.
                    this._stateProcessor.CheckTerminalTransactionNumber(giftPayment.AccountType,
                    this._terminalId, giftInfo?.TerminalTransactionNumber ?? this._terminalTransactionNumber);
                }
            }

            // Totals are updated before OnOrderModified, so the modification is reported with the
            // recalculated order.
            this.UpdateTotals();

            this._stateProcessor.OnOrderModified(_order, this._paymentAdjustedTime);
        }

        /// <summary>
        /// Updates the totals and accounting records.
        /// </summary>
        private void UpdateTotals()
        {
            var paymentDifference = this._paymentDifference;

            // A till number of 0 means no till records the payment, so till tender totals are not
            // touched.
            if (this._tillNumber != 0)
            {
                var tender = this._settings.Tenders.GetById(this._payment.TenderId);
                if (tender.Type == TenderType.CreditCard)
                {
                    // For credit card tenders the tip goes into the till total. Example: an amount
                    // change of 5.00 plus a tip change of 2.00 adds 7.00 to the till.
                    paymentDifference += this._tipDifference;
                }

                if (paymentDifference != 0)
                {
                    this._state.Tills.GetByNumber(this._tillNumber).AddTenderTotals(this._payment.TenderId, paymentDifference, tender.Type);
                }
            }

            // Totals are recalculated first, then change is redistributed, then the balance is
            // updated; this runs only when the difference, including any folded-in tip, is
            // nonzero.
            if (paymentDifference != 0)
            {
                _order.UpdateTotals(_state, this._settings);
                this._stateProcessor.RedistributeChange(_order, this._employeeId, this._paymentAdjustedTime, this._terminalId);
                _order.UpdateBalance(_settings);
            }
        }

        /// <summary>
        /// Validates that the event can be processed.
        /// </summary>
        protected override void Validate()
        {
            // States older than version 15 may omit the till number, so it is taken from the
            // payment's first detail.
            if (this._state.CurrentStateVersion < 15.0m && this._tillNumber == 0)
            {
                var payment = this._state.Orders.GetById(this._orderId).GetPaymentById(this._paymentId);
                this._tillNumber = payment.Details.First().TillNumber;
            }

            // The validator runs before the order and payment are loaded into fields, so any
            // lookup below concerns an adjustment the validator accepted.
            new AdjustPaymentValidator(this._terminalId, this._employeeId, this._orderId, this._paymentId, this._tillNumber,
                this._amount, this._tipAmount, this._additionalInfo, this._settings, this._state).Execute();

            // These fields are what Process and GeneratePaymentDetail work on.
            this._order = this._state.Orders.GetById(this._orderId);
            this._payment = this._order.GetPaymentById(this._paymentId);
            this.ValidatePaymentDetailId();
            // This duplicate check runs after the id is resolved, so it also covers ids assigned
            // by GetNextDetailId.
            if (this._payment.Details.Any(i => i.Id == this._paymentDetailId))
            {
                throw new StateValidationException(StateValidationErrorCode.DuplicateId);
            }
        }

        private void ValidatePaymentDetailId()
        {
            // An id of 0 means none was supplied; from state version 15 on, an id is required.
            if (this._paymentDetailId == 0)
            {
                if (this._state.CurrentStateVersion < 15.0m)
                {
                    this._paymentDetailId = this._payment.GetNextDetailId();
                }
                else
                {
                    throw new StateValidationException(StateValidationErrorCode.PaymentDetailIdRequired);
                }
            }
            else if (this._state.CurrentStateVersion < 18.0m)
            {
                this._paymentDetailId = this._payment.GetNextDetailId();
            }
        }
    }
}
