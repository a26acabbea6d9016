using System;
using Pos.State.Data;
using Pos.State.Ordering;
using Pos.Settings;
using Pos.State.Validation.Operations;

namespace Pos.State.Validation.Request
{
    using Pos.State;

    /// <summary>
    /// Applies various validation checks for adding a payment to an order.
    /// </summary>
    public class ApplyPaymentRequestValidator : IOperationValidator
    {
        /// <summary>
        /// Additional information required for applying the payment.
        /// </summary>
        private readonly ApplyPaymentInfo _additionalInfo;

        /// <summary>
        /// The amount of the payment to apply.
        /// </summary>
        private readonly decimal _amount;

        /// <summary>
        /// The ID of the Employee applying the Payment.
        /// </summary>
        private readonly int _employeeId;

        /// <summary>
        /// If the End of Day process has been triggered.
        /// </summary>
        private readonly bool _endOfDayTriggered;

        /// <summary>
        ///     True if this payment is for a refund, false otherwise.
        /// </summary>
        private readonly bool _isRefund;

        /// <summary>
        /// The ID of the Order the Payment is being added to.
        /// </summary>
        private readonly long _orderId;

        /// <summary>
        ///     The source from which the payment was initiated.
        /// </summary>
        private readonly PaymentSource _paymentSource;

        private readonly ILocationState _state;

        /// <summary>
        /// The Validator to use for basic <see cref="ILocationState"/> checks.
        /// </summary>
        private readonly StateValidator _stateValidator;

        /// <summary>
        /// The ID of the Tender being used.
        /// </summary>
        private readonly int _tenderId;

        /// <summary>
        /// The ID of the Terminal the Employee is applying the Payment from.
        /// </summary>
        private readonly int _terminalId;

        /// <summary>
        /// The tip for the payment.
        /// </summary>
        private readonly decimal _tip;

        public ApplyPaymentRequestValidator(
            int terminalId,
            int employeeId,
            long orderId,
            int tenderId,
            decimal amount,
            decimal tip,
            ApplyPaymentInfo additionalInfo,
            PaymentSource paymentSource,
            ILocationSettings settings,
            ILocationState state,
            bool endOfDayTriggered)
        {
            this._terminalId = terminalId;
            this._employeeId = employeeId;
            this._orderId = orderId;
            this._tenderId = tenderId;
            this._amount = amount;
            this._tip = tip;
            this._additionalInfo = additionalInfo;
            this._paymentSource = paymentSource;
            this._state = state;

            _stateValidator = StateValidatorFactory.Create(settings, state);
            // Any negative amount marks the payment as a refund; zero and positive amounts never
            // do.
            this._isRefund = amount < 0;
            this._endOfDayTriggered = endOfDayTriggered;
        }

        public void Execute()
        {
            _stateValidator.ValidateTerminal(_terminalId);
            _stateValidator.ValidateTerminalCanProcessPayments(_terminalId);

            Tender tender = _stateValidator.GetValidTender(_tenderId);

            // External gift card payments and payments made once end of day has started skip every
            // employee check, including clock-in and order modify rights.
            if (!_endOfDayTriggered && tender.Type != TenderType.External)
            {
                _stateValidator.ValidateEmployee(_employeeId);
                _stateValidator.ValidateEmployeeCanProcessPayments(_employeeId, _terminalId, _orderId);
                _stateValidator.ValidateEmployeeClockedIn(_employeeId, true);
            }

            // Card payments from a payment device are refused on training orders; other sources
            // may still pay a training order.
            if (_stateValidator.GetValidOrder(_orderId).Training &&
                _paymentSource == PaymentSource.PaymentDevice)
            {
                throw new StateValidationException(StateValidationErrorCode.TrainingOrderCannotUsePaymentDevice);
            }

            // Runs after the training check, so a device payment on a training order fails on
            // training before any modify-rights error.
            if (!_endOfDayTriggered && tender.Type != TenderType.External)
            {
                _stateValidator.ValidateEmployeeCanModifyOrder(_employeeId, _orderId);
            }

            // Runs after the employee checks, so a permission failure is reported before a
            // closed-order failure.
            _stateValidator.ValidateOrderIsOpen(_orderId);

            // Catching refund condition
            if (_isRefund)
            {
                // Only cash, credit, internal gift card, debit and EBT tenders may take a negative
                // amount; check, house account, external gift card and other are refused.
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

            // Pre-auth credit card payments and those flagged as refunds in additional data are
            // not checked against the order's amount due.
            if (!SkipValidateOrderPaymentAmount())
                _stateValidator.ValidateOrderPaymentAmount(_orderId, _amount, _tenderId);

            // A zero tip skips both tip checks, so tenders that disallow tips still accept
            // zero-tip payments.
            if (_tip != 0m)
            {
                _stateValidator.ValidateTenderAllowsTips(_tenderId);
                _stateValidator.ValidateOrderTip(_orderId, _tip);
            }

            // Runs last, so a payment info type mismatch is only reported once every state check
            // has passed.
            ValidateAdditionalInfo(tender.Type);
        }

        /// <summary>
        /// Ensures that the polymorphic <see cref="ApplyPaymentInfo"/> type matches the
        /// required payment info type for the given <paramref name="tenderType"/>.
        /// </summary>
        /// <param name="tenderType">
        /// The type of <see cref="Tender"/> being applied.
        /// </param>
        private void ValidateAdditionalInfo(TenderType tenderType)
        {
            // A null info object fails every "is" test below, so a null is refused for all tenders
            // except cash and other.
            switch (tenderType)
            {
                case TenderType.Check:
                    if (_additionalInfo is ApplyCheckPaymentInfo)
                        break;
                    // ReSharper disable once ExceptionNotDocumented
                    // ReSharper disable once ExceptionNotDocumentedOptional
                    throw new StateValidationException(
                        StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                case TenderType.CreditCard:
                    if (_additionalInfo is ApplyCreditCardPaymentInfo)
                        break;
                    // ReSharper disable once ExceptionNotDocumented
                    // ReSharper disable once ExceptionNotDocumentedOptional
                    throw new StateValidationException(
                        StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                case TenderType.Debit:
                    if (_additionalInfo is ApplyDebitPaymentInfo)
                        break;
                    // ReSharper disable once ExceptionNotDocumented
                    // ReSharper disable once ExceptionNotDocumentedOptional
                    throw new StateValidationException(
                        StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                case TenderType.External:
                    if (_additionalInfo is ApplyExternalPaymentInfo)
                        break;
                    // ReSharper disable once ExceptionNotDocumented
                    // ReSharper disable once ExceptionNotDocumentedOptional
                    throw new StateValidationException(
                        StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                case TenderType.GiftCard:
                    if (_additionalInfo is ApplyGiftCardPaymentInfo)
                        break;
                    // ReSharper disable once ExceptionNotDocumented
                    // ReSharper disable once ExceptionNotDocumentedOptional
                    throw new StateValidationException(
                        StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                case TenderType.HouseAccount:
                    if (_additionalInfo is ApplyHouseAccountPaymentInfo)
                        break;
                    // ReSharper disable once ExceptionNotDocumented
                    // ReSharper disable once ExceptionNotDocumentedOptional
                    throw new StateValidationException(
                        StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                case TenderType.Ebt:
                    if (_additionalInfo is ApplyEbtPaymentInfo)
                        break;
                    // ReSharper disable once ExceptionNotDocumented
                    // ReSharper disable once ExceptionNotDocumentedOptional
                    throw new StateValidationException(
                        StateValidationErrorCode.PaymentAdditionalInfoMismatch);
                // Cash and other need no specific info type; any value, including null, is
                // accepted.
                case TenderType.Cash:
                case TenderType.GiftCertificate:
                    break;
                // A tender type not listed here throws NotSupportedException rather than a
                // validation error.
                default:
                    // ReSharper disable once ExceptionNotDocumented
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// True when the info is a pre-auth credit card payment or its additional data holds
        /// "IsRefundPayment" parsing as true.
        /// </summary>
        private bool SkipValidateOrderPaymentAmount()
        {
            var creditCardPaymentInfo = _additionalInfo as ApplyCreditCardPaymentInfo;

            bool isPreAuth = creditCardPaymentInfo?.IsPreAuthTransaction ?? false;

            // A missing key or a value that is not "true" or "false" leaves isRefund false,
            // because TryParse sets its output to false on failure.
            bool.TryParse(creditCardPaymentInfo?.AdditionalData?.GetValue("IsRefundPayment"), out bool isRefund);

            return isPreAuth || isRefund;
        }
    }
}
