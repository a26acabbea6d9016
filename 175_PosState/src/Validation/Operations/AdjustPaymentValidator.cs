/*
 * Decides whether an existing order payment may have its amount or tip changed, throwing a
 * StateValidationException with a specific code when it may not. The constructor captures the
 * request and builds a StateValidator over the given settings and state. Execute then runs the
 * terminal, employee and order checks, loads the payment and its tender, and applies rules that
 * vary with the state's CurrentStateVersion. ValidateAdditionalInfo runs last and only requires
 * extra details for gift-card adjustments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Utilities;

namespace Pos.State.Validation.Operations
{
    public class AdjustPaymentValidator : IOperationValidator
    {
        private readonly AdjustPaymentInfo _additionalInfo;
        /// <summary>
        /// Null means the amount is not being changed, so Execute skips the open-order and
        /// adjustment-amount checks, though the no-change test still reads it as zero.
        /// </summary>
        private readonly decimal? _amount;
        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly int _paymentId;
        private readonly ILocationState _state;
        private readonly StateValidator _stateValidator;
        private readonly int _terminalId;
        private readonly int _tillNumber;
        private readonly decimal _tip;

        public AdjustPaymentValidator(int terminalId, int employeeId, long orderId, int paymentId, int tillNumber,
            decimal? amount, decimal tip, AdjustPaymentInfo additionalInfo, ILocationSettings settings, 
            ILocationState state)
        {
            _additionalInfo = additionalInfo;
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _paymentId = paymentId;
            _tillNumber = tillNumber;
            _amount = amount;
            _tip = tip;
            _state = Guard.ArgumentNotNull(state, nameof(state));
            _stateValidator = StateValidatorFactory.Create(settings, _state);
        }

        public void Execute()
        {
            _stateValidator.ValidateTerminal(_terminalId);
            _stateValidator.ValidateTerminalCanProcessPayments(_terminalId);
            _stateValidator.ValidateEmployee(_employeeId);
            _stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
            _stateValidator.ValidateEmployeeCanProcessPayments(_employeeId, _terminalId, _orderId);
            _stateValidator.ValidateOrder(_orderId);
            _stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);

            var orderPayment = _stateValidator.GetValidOrderPayment(_orderId, _paymentId, true);

            var tender = _stateValidator.GetValidTender(orderPayment.TenderId);

            if (!PaymentHelper.SupportsAdjustments(orderPayment.Type, tender))
            {
                throw new StateValidationException(StateValidationErrorCode.PaymentCannotBeAdjusted);
            }

            // Any non-zero tip, negative included, is validated against the order; the tender's
            // tip permission is checked only when the state version is above 20.0.
            if (_tip != 0)
            {
                _stateValidator.ValidateOrderTip(_orderId, _tip);
                if (_state.CurrentStateVersion > 20.0m)
                {
                    _stateValidator.ValidateTenderAllowsTips(orderPayment.TenderId);
                }
            }

            // Rejects a request that changes nothing: with payment Amount 10 and TipAmount 2, a
            // request of amount 10 and tip 2 fails. A null amount counts as 0 here, so with an
            // unchanged tip it is rejected only when the payment's amount is 0.
            if (_state.CurrentStateVersion > 14.0m &&
                orderPayment.Amount == _amount.GetValueOrDefault() && orderPayment.TipAmount == _tip)
            {
                throw new StateValidationException(StateValidationErrorCode.InvalidPaymentAdjustment);
            }
            
            // A payment with no details cannot be adjusted and gets the same error code as the
            // no-change case.
            if (orderPayment.Details.Count() == 0)
            {
                throw new StateValidationException(StateValidationErrorCode.InvalidPaymentAdjustment);
            }

            if (_amount != null)
            {
                _stateValidator.ValidateOrderIsOpen(_orderId);
                if (_state.CurrentStateVersion > 14.0m)
                {
                    _stateValidator.ValidateOrderPaymentAdjustmentAmount(_orderId, orderPayment.Amount, _amount.Value, orderPayment.TenderId);
                }
            }

            // On versions up to 14.0 a till number of 0 skips till validation; above 14.0 the till
            // is validated whatever its number.
            if (_state.CurrentStateVersion > 14.0m || 
                _tillNumber != 0)
            {
                ValidationHelper.ValidateTillNumber(_tillNumber, _terminalId, _employeeId, orderPayment, 
                    _stateValidator, _state);
            }
            
            // ValidateAdditionalInfo runs for every tender from version 31.2, except from 37.0160
            // to below 38.0000 and from 38.0030 up, where only tenders that require authorization
            // are checked. For example, 37.5 and 38.0050 check only such tenders, 38.0010 checks
            // all, and 30.0 checks none.
            if (
                _state.CurrentStateVersion >= 38.0030m
                || (_state.CurrentStateVersion >= 37.0160m && _state.CurrentStateVersion < 38.0000m))
            {
                if (tender.RequiresAuthorization)
                {
                    ValidateAdditionalInfo(tender.Type);
                }
            }
            else if (_state.CurrentStateVersion >= 31.2m)
            {
                ValidateAdditionalInfo(tender.Type);
            }
        }

        /// <summary>
        /// The listed non-gift-card types accept any info, null included; a gift card needs an
        /// AdjustGiftCardPaymentInfo, so null fails, and any tender type not listed throws
        /// NotSupportedException.
        /// </summary>
        private void ValidateAdditionalInfo(TenderType tenderType)
        {
            switch (tenderType)
            {
                case TenderType.Cash:
                case TenderType.Check:
                case TenderType.CreditCard:
                case TenderType.Debit:
                case TenderType.External:
                case TenderType.HouseAccount:
                case TenderType.GiftCertificate:
                case TenderType.Ebt:
                    break;
                case TenderType.GiftCard:
                    if (!(_additionalInfo is AdjustGiftCardPaymentInfo))
                    {
                        throw new StateValidationException(StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
    }
}
