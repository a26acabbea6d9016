/*
 * Decides whether a new payment or refund may be applied to an order, throwing
 * StateValidationException on the first rule broken. Execute checks the terminal and resolves the
 * tender early, because the employee rules depend on its type. It then checks the employee, the
 * order, refund eligibility, the payment amount and any tip, and finally the additional info.
 * Employee checks are skipped entirely when end-of-day processing triggered the payment, and
 * several checks switch on the state's CurrentStateVersion. SkipValidateOrderPaymentAmount and
 * ValidateAdditionalInfo both inspect the additional-info object passed to the constructor.
 */
using System;
using Pos.Settings;
using Pos.State.Data;
using Pos.State.Ordering;

namespace Pos.State.Validation.Operations
{
    public class ApplyPaymentValidator : IOperationValidator
    {
        private readonly ApplyPaymentInfo _additionalInfo;
        private readonly decimal _amount;
        private readonly int _employeeId;
        /// <summary>
        /// When true, every employee check in Execute is skipped; the terminal, order, refund,
        /// amount, tip and info checks still run.
        /// </summary>
        private readonly bool _endOfDayTriggered;
        /// <summary>
        /// Only a negative amount is a refund, so an amount of 0 goes through the normal payment
        /// path.
        /// </summary>
        private readonly bool _isRefund;
        private readonly long _orderId;
        private readonly PaymentSource _paymentSource;
        private readonly ILocationState _state;
        private readonly StateValidator _stateValidator;
        private readonly int _tenderId;
        private readonly int _terminalId;
        private readonly decimal _tip;

        public ApplyPaymentValidator(int terminalId, int employeeId, long orderId, int tenderId, decimal amount,
            decimal tip, ApplyPaymentInfo additionalInfo, PaymentSource paymentSource, ILocationSettings settings,
            ILocationState state, bool endOfDayTriggered)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _tenderId = tenderId;
            _amount = amount;
            _tip = tip;
            _additionalInfo = additionalInfo;
            _paymentSource = paymentSource;
            _state = state;
            _stateValidator = StateValidatorFactory.Create(settings, state);
            _isRefund = amount < 0;
            _endOfDayTriggered = endOfDayTriggered;
        }

        public void Execute()
        {
            _stateValidator.ValidateTerminal(_terminalId);
            _stateValidator.ValidateTerminalCanProcessPayments(_terminalId);
            var tender = _stateValidator.GetValidTender(_tenderId);

            // From version 41.0030, External tenders skip the employee checks, and other tenders
            // need only clock-in once the version reaches 41.0060. For example, a cash payment at
            // 41.0040 checks the employee, payment permission and clock-in; at 41.0070 it checks
            // only clock-in; an External payment at either version checks nothing here.
            if (!_endOfDayTriggered)
            {
                if (_state.CurrentStateVersion >= 41.0030m)
                {
                    if (tender.Type != TenderType.External)
                    {
                        if (_state.CurrentStateVersion < 41.0060m)
                        {
                            _stateValidator.ValidateEmployee(_employeeId);
                            _stateValidator.ValidateEmployeeCanProcessPayments(_employeeId, _terminalId, _orderId);
                        }
                        _stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
                    }
                }
                else
                {
                    _stateValidator.ValidateEmployee(_employeeId);
                    _stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
                    _stateValidator.ValidateEmployeeCanProcessPayments(_employeeId, _terminalId, _orderId);
                }
            }

            var order = _stateValidator.GetValidOrder(_orderId);

            // A training order may take payments, but not ones coming from a payment device; this
            // runs even for end-of-day payments.
            if (order.Training && _paymentSource == PaymentSource.PaymentDevice)
            {
                throw new StateValidationException(StateValidationErrorCode.TrainingOrderCannotUsePaymentDevice);
            }


            // The order-modification check follows the same split as the employee checks above: on
            // newer versions it runs only for non-External tenders below 41.0060, and before
            // 41.0030 it always runs.
            if (!_endOfDayTriggered)
            {
                if (_state.CurrentStateVersion >= 41.0030m)
                {
                    if (tender.Type != TenderType.External &&
                        _state.CurrentStateVersion < 41.0060m)
                    {
                        _stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);
                    }
                }
                else
                {
                    _stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);
                }
            }

            // Runs in every case, so even end-of-day payments require an open order.
            _stateValidator.ValidateOrderIsOpen(_orderId);

            // Only these five tender types can take a negative amount; a refund on any other type
            // is rejected before the amount is checked.
            if (_isRefund)
            {
                switch (tender.Type)
                {
                    case TenderType.Cash:
                    case TenderType.CreditCard:
                    case TenderType.GiftCard:
                    case TenderType.Debit:
                    case TenderType.Ebt:
                        break;
                    default:
                        throw new StateValidationException(
                            StateValidationErrorCode.RefundNotSupportedByTenderType);
                }
            }

            if (!SkipValidateOrderPaymentAmount())
            {
                _stateValidator.ValidateOrderPaymentAmount(_orderId, _amount, _tenderId);
            }

            // A tip of 0 skips both checks; any other value, negative included, is checked, and
            // the tender permission is required only above version 20.0.
            if (_tip != 0)
            {
                if (_state.CurrentStateVersion > 20.0m)
                {
                    _stateValidator.ValidateTenderAllowsTips(_tenderId);
                }

                _stateValidator.ValidateOrderTip(_orderId, _tip);
            }

            ValidateAdditionalInfo(tender.Type);
        }

        /// <summary>
        /// Returns true for a credit-card pre-authorization or, from version 50.0070, when the
        /// credit-card info's additional data marks it as a refund payment. Any other info type, or
        /// null, gives false. bool.TryParse leaves false for a missing or non-boolean value, so
        /// "True" or "true" skips the amount check while "yes" does not.
        /// </summary>
        private bool SkipValidateOrderPaymentAmount()
        {
            var castedInfo = _additionalInfo as ApplyCreditCardPaymentInfo;

            var isPreAuthTransaction = castedInfo?.IsPreAuthTransaction ?? false;
            
            var isRefundPayment = false;
            if (_state.CurrentStateVersion >= 50.0070m)
            {
                bool.TryParse(castedInfo?.AdditionalData?.GetValue("IsRefundPayment"), out isRefundPayment);
            }

            return isPreAuthTransaction || isRefundPayment;
        }

        /// <summary>
        /// Cash and gift certificates need no info. Each other supported type must carry its own
        /// matching info class, so null or a mismatched class throws PaymentAdditionalInfoMismatch,
        /// and an unlisted tender type throws NotSupportedException.
        /// </summary>
        private void ValidateAdditionalInfo(TenderType tenderType)
        {
            switch (tenderType)
            {
                case TenderType.Cash:
                case TenderType.GiftCertificate:
                    break;
                case TenderType.Check:
                    if (!(_additionalInfo is ApplyCheckPaymentInfo))
                    {
                        throw new StateValidationException(StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                    }
                    break;
                case TenderType.CreditCard:
                    if (!(_additionalInfo is ApplyCreditCardPaymentInfo))
                    {
                        throw new StateValidationException(StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                    }
                    break;
                case TenderType.Debit:
                    if (!(_additionalInfo is ApplyDebitPaymentInfo))
                    {
                        throw new StateValidationException(StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                    }
                    break;
                case TenderType.External:
                    if (!(_additionalInfo is ApplyExternalPaymentInfo))
                    {
                        throw new StateValidationException(StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                    }
                    break;
                case TenderType.GiftCard:
                    if (!(_additionalInfo is ApplyGiftCardPaymentInfo))
                    {
                        throw new StateValidationException(StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                    }
                    break;
                case TenderType.HouseAccount:
                    if (!(_additionalInfo is ApplyHouseAccountPaymentInfo))
                    {
                        throw new StateValidationException(StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                    }
                    break;
                case TenderType.Ebt:
                    if (!(_additionalInfo is ApplyEbtPaymentInfo))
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
