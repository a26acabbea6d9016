/*
 * Turns a StateValidationErrorCode into its user-facing text from StateValidationMessages, such as
 * the ErrorCode carried by a StateValidationException. Each handled code returns the message
 * property with the same name. A new enum member therefore needs both a matching message and a
 * case here. A code with no case throws NotSupportedException rather than falling back to a
 * generic string.
 */
namespace Pos.State.Validation
{
    public static class StateValidationUserMessage
    {
        /// <summary>
        /// Keeps no state of its own, so the same code always selects the same message property;
        /// the text itself comes entirely from StateValidationMessages.
        /// </summary>
        public static string Get(StateValidationErrorCode code)
        {
            // The cases are sorted by name, and that order does not affect the result, because
            // each label appears once and every case returns at once.
            switch (code)
            {
                case StateValidationErrorCode.AccessDenied: return StateValidationMessages.AccessDenied;
                case StateValidationErrorCode.AmountInvalid: return StateValidationMessages.AmountInvalid;
                case StateValidationErrorCode.BalanceDue: return StateValidationMessages.BalanceDue;
                // These two checkout codes differ only in whether any open order or only open till
                // orders block checkout, so each must keep its own message.
                case StateValidationErrorCode.CannotCheckoutWithOpenOrders: return StateValidationMessages.CannotCheckoutWithOpenOrders;
                case StateValidationErrorCode.CannotCheckoutWithOpenTillOrders: return StateValidationMessages.CannotCheckoutWithOpenTillOrders;
                // The training and non-training codes mean opposite things, so crossing their
                // messages would compile cleanly and show the user the reverse reason.
                case StateValidationErrorCode.CantModifyNonTrainingOrder: return StateValidationMessages.CantModifyNonTrainingOrder;
                case StateValidationErrorCode.CantModifyTrainingOrder: return StateValidationMessages.CantModifyTrainingOrder;
                case StateValidationErrorCode.CashDrawerAlreadyAssigned: return StateValidationMessages.CashDrawerAlreadyAssigned;
                case StateValidationErrorCode.CashDrawerNotAssigned: return StateValidationMessages.CashDrawerNotAssigned;
                case StateValidationErrorCode.CashDrawerNotFound: return StateValidationMessages.CashDrawerNotFound;
                case StateValidationErrorCode.DepositNotFound: return StateValidationMessages.DepositNotFound;
                // A duplicate id and a duplicate login are separate failures with separate
                // messages, even though their names are alike.
                case StateValidationErrorCode.DuplicateId: return StateValidationMessages.DuplicateId;
                case StateValidationErrorCode.DuplicateLogin: return StateValidationMessages.DuplicateLogin;
                case StateValidationErrorCode.EmployeeAlreadyHasTill: return StateValidationMessages.EmployeeAlreadyHasTill;
                case StateValidationErrorCode.EmployeeAlreadyHasCashDrawerOnTerminal: return StateValidationMessages.EmployeeAlreadyHasCashDrawerOnTerminal;
                case StateValidationErrorCode.EmployeeCannotCloseOrder: return StateValidationMessages.EmployeeCannotCloseOrder;
                case StateValidationErrorCode.EmployeeHasNoCurrentJob: return StateValidationMessages.EmployeeHasNoCurrentJob;
                case StateValidationErrorCode.EmployeeHasNoTill: return StateValidationMessages.EmployeeHasNoTill;
                case StateValidationErrorCode.EmployeeNotClockedIn: return StateValidationMessages.EmployeeNotClockedIn;
                case StateValidationErrorCode.EmployeeNotFound: return StateValidationMessages.EmployeeNotFound;
                case StateValidationErrorCode.EmployeeOnBreak: return StateValidationMessages.EmployeeOnBreak;
                case StateValidationErrorCode.EmployeeStillLoggedIn: return StateValidationMessages.EmployeeStillLoggedIn;
                case StateValidationErrorCode.EmployeeTerminated: return StateValidationMessages.EmployeeTerminated;
                case StateValidationErrorCode.HouseAccountNotFound: return StateValidationMessages.HouseAccountNotFound;
                case StateValidationErrorCode.InvalidEmployeeTillCombination: return StateValidationMessages.InvalidEmployeeTillCombination;
                case StateValidationErrorCode.InvalidItem: return StateValidationMessages.InvalidItem;
                case StateValidationErrorCode.InvalidItemType: return StateValidationMessages.InvalidItemType;
                case StateValidationErrorCode.InvalidModifierSubstitution: return StateValidationMessages.InvalidModifierSubstitution;
                case StateValidationErrorCode.InvalidOrderItemForSplit: return StateValidationMessages.InvalidOrderItemForSplit;
                case StateValidationErrorCode.InvalidPaymentAdjustment: return StateValidationMessages.InvalidPaymentAdjustment;
                case StateValidationErrorCode.InvalidSplitDenominator: return StateValidationMessages.InvalidSplitDenominator;
                case StateValidationErrorCode.JobNotFound: return StateValidationMessages.JobNotFound;
                case StateValidationErrorCode.NoBalanceDue: return StateValidationMessages.NoBalanceDue;
                case StateValidationErrorCode.NoDetailsSpecified: return StateValidationMessages.NoDetailsSpecified;
                case StateValidationErrorCode.NoRefundDue: return StateValidationMessages.NoRefundDue;
                case StateValidationErrorCode.OperationNotAllowedInTrainingMode: return StateValidationMessages.OperationNotAllowedInTrainingMode;
                case StateValidationErrorCode.OperationNotSupportedForPaymentDetailAdjustmentType: return StateValidationMessages.OperationNotSupportedForPaymentDetailAdjustmentType;
                case StateValidationErrorCode.OperationNotSupportedForPaymentType: return StateValidationMessages.OperationNotSupportedForPaymentType;
                case StateValidationErrorCode.OrderChangeMismatch: return StateValidationMessages.OrderChangeMismatch;
                case StateValidationErrorCode.OrderClosed: return StateValidationMessages.OrderClosed;
                // A failure to load the confirmation display and a mismatch with it are separate
                // codes, so the user can tell a load problem from a content difference.
                case StateValidationErrorCode.OrderConfirmationDisplayLoadError: return StateValidationMessages.OrderConfirmationDisplayLoadError;
                case StateValidationErrorCode.OrderConfirmationDisplayMismatch: return StateValidationMessages.OrderConfirmationDisplayMismatch;
                case StateValidationErrorCode.OrderHasDeferredModifiers: return StateValidationMessages.OrderHasDeferredModifiers;
                case StateValidationErrorCode.OrderItemAlreadyPartOfCombo: return StateValidationMessages.OrderItemAlreadyPartOfCombo;
                case StateValidationErrorCode.OrderItemDeleted: return StateValidationMessages.OrderItemDeleted;
                case StateValidationErrorCode.OrderItemIsVoided: return StateValidationMessages.OrderItemIsVoided;
                case StateValidationErrorCode.OrderItemNotFound: return StateValidationMessages.OrderItemNotFound;
                case StateValidationErrorCode.OrderItemNotSent: return StateValidationMessages.OrderItemNotSent;
                case StateValidationErrorCode.OrderItemSent: return StateValidationMessages.OrderItemSent;
                case StateValidationErrorCode.OrderNotFound: return StateValidationMessages.OrderNotFound;
                case StateValidationErrorCode.OrderNotSent: return StateValidationMessages.OrderNotSent;
                case StateValidationErrorCode.PartyNotFound: return StateValidationMessages.PartyNotFound;
                case StateValidationErrorCode.PaymentAdditionalInfoMismatch: return StateValidationMessages.PaymentAdditionalInfoMismatch;
                case StateValidationErrorCode.PaymentCannotBeAdjusted: return StateValidationMessages.PaymentCannotBeAdjusted;
                case StateValidationErrorCode.PaymentDetailIdRequired: return StateValidationMessages.PaymentDetailIdRequired;
                case StateValidationErrorCode.PaymentDetailNotFound: return StateValidationMessages.PaymentDetailNotFound;
                // The balance-due and refund-due codes mirror each other here and above
                // (BalanceDue/RefundDue, NoBalanceDue/NoRefundDue). Each side must map to its own
                // message, because a crossed pair still compiles and only shows up as wrong text.
                case StateValidationErrorCode.PaymentExceedsBalanceDueNoChange: return StateValidationMessages.PaymentExceedsBalanceDueNoChange;
                case StateValidationErrorCode.PaymentExceedsRefundDueNoChange: return StateValidationMessages.PaymentExceedsRefundDueNoChange;
                case StateValidationErrorCode.PaymentNotFound: return StateValidationMessages.PaymentNotFound;
                case StateValidationErrorCode.RefundDue: return StateValidationMessages.RefundDue;
                case StateValidationErrorCode.RefundNotSupportedByTenderType: return StateValidationMessages.RefundNotSupportedByTenderType;
                case StateValidationErrorCode.SaltMissing: return StateValidationMessages.SaltMissing;
                case StateValidationErrorCode.SettlementOnAdjustInvalid: return StateValidationMessages.SettlementOnAdjustInvalid;
                // The two split mismatch codes separate a denominator conflict from a split item
                // id conflict, and each maps one-to-one to its message.
                case StateValidationErrorCode.SplitOrderItemDenominatorMismatch: return StateValidationMessages.SplitOrderItemDenominatorMismatch;
                case StateValidationErrorCode.SplitOrderItemSplitItemIdMismatch: return StateValidationMessages.SplitOrderItemSplitItemIdMismatch;
                case StateValidationErrorCode.TenderNotActive: return StateValidationMessages.TenderNotActive;
                case StateValidationErrorCode.TenderNotFound: return StateValidationMessages.TenderNotFound;
                case StateValidationErrorCode.TerminalNotActive: return StateValidationMessages.TerminalNotActive;
                case StateValidationErrorCode.TerminalNotFound: return StateValidationMessages.TerminalNotFound;
                case StateValidationErrorCode.TerminalTypeMismatch: return StateValidationMessages.TerminalTypeMismatch;
                // These two till rules state opposite conditions for training and non-training
                // orders, so their messages must not be swapped.
                case StateValidationErrorCode.TillNotAllowedForTrainingOrder: return StateValidationMessages.TillNotAllowedForTrainingOrder;
                case StateValidationErrorCode.TillNotCheckedOut: return StateValidationMessages.TillNotCheckedOut;
                case StateValidationErrorCode.TillNotFound: return StateValidationMessages.TillNotFound;
                case StateValidationErrorCode.TillNotOpen: return StateValidationMessages.TillNotOpen;
                case StateValidationErrorCode.TillNotUsableAfterCheckout: return StateValidationMessages.TillNotUsableAfterCheckout;
                case StateValidationErrorCode.TillNotValidForEmployee: return StateValidationMessages.TillNotValidForEmployee;
                case StateValidationErrorCode.TillNotValidForPayment: return StateValidationMessages.TillNotValidForPayment;
                case StateValidationErrorCode.TillRequiredForNonTrainingOrder: return StateValidationMessages.TillRequiredForNonTrainingOrder;
                case StateValidationErrorCode.TipAlreadyPaidOut: return StateValidationMessages.TipAlreadyPaidOut;
                case StateValidationErrorCode.TipAmountInvalid: return StateValidationMessages.TipAmountInvalid;
                // A tender with tips not enabled and a tender that does not support tips at all
                // are separate codes with separate messages.
                case StateValidationErrorCode.TipsNotEnabledForTender: return StateValidationMessages.TipsNotEnabledForTender;
                case StateValidationErrorCode.TipsNotSupportedByTender: return StateValidationMessages.TipsNotSupportedByTender;
                case StateValidationErrorCode.TrainingOrderCannotUsePaymentDevice: return StateValidationMessages.TrainingOrderCannotUsePaymentDevice;
                case StateValidationErrorCode.WrongCheckoutType: return StateValidationMessages.WrongCheckoutType;
                // Any value with no case lands here, including a newly added enum member that was
                // never mapped. It also catches an integer cast to the enum that names no member,
                // such as a byte read back by StateValidationException's Read. The gap therefore
                // appears at run time, not at compile time.
                default: throw new System.NotSupportedException();
            }
        }
    }
}
