/*
 * Decides whether an adjustment detail may be removed from a payment through the customer portal.
 * The payment must be a gift card that supports adjustments, its tender must exist, be undeleted
 * and active, and the named detail must be on the payment with adjustment type Adjust.
 */
using Pos.State.Ordering;
using System.Linq;

namespace Pos.State.Validation.Operations
{
    public class CustomerPortalRemovePaymentAdjustmentsValidator : IOperationValidator
    {
        private readonly Employee _employee;
        /// <summary>
        /// Only its Id is read; the adjustment type is taken from the matching detail found in the
        /// payment's own Details.
        /// </summary>
        private readonly PaymentDetail _paymentDetail;
        private readonly IPayment _payment;
        private readonly Clients.Terminal _terminal;
        private readonly Tender _tender;
        private readonly Order _order;

        public CustomerPortalRemovePaymentAdjustmentsValidator(Order order, Clients.Terminal terminal, Employee employee, IPayment payment, PaymentDetail paymentDetail, Tender tender)
        {
            _terminal = terminal;
            _employee = employee;
            _payment = payment;
            _paymentDetail = paymentDetail;
            _tender = tender;
            _order = order;
        }

        public void Execute()
        {
            // The payment type is checked first, so a non-gift-card payment gets
            // OperationNotSupportedForPaymentType rather than an adjustability error.
            if (_payment.Type != PaymentType.GiftCard)
            {
                throw new StateValidationException(StateValidationErrorCode.OperationNotSupportedForPaymentType);
            }

            if (!PaymentHelper.SupportsAdjustments(_payment.Type, _tender))
            {
                throw new StateValidationException(StateValidationErrorCode.PaymentCannotBeAdjusted);
            }

            if (_payment.Type != PaymentType.GiftCard)
            {
                throw new StateValidationException(StateValidationErrorCode.OperationNotSupportedForPaymentType);
            }

            // A deleted tender is reported as TenderNotFound, the same as a missing one; an
            // existing but inactive tender gets TenderNotActive instead.
            if (_tender == null || _tender.IsDeleted)
            {
                throw new StateValidationException(StateValidationErrorCode.TenderNotFound);
            }

            if (!_tender.Active)
            {
                throw new StateValidationException(StateValidationErrorCode.TenderNotActive);
            }

            // SingleOrDefault throws if two details share the id; a detail that is not found is
            // reported as not found. Only details marked Adjust may be removed.
            var paymentDetail = _payment.Details.SingleOrDefault(i => i.Id == _paymentDetail.Id);
            if (paymentDetail == null)
            {
                throw new StateValidationException(StateValidationErrorCode.PaymentDetailNotFound);
            }

            if (paymentDetail.AdjustmentType != PaymentDetailAdjustmentType.Adjust)
            {
                throw new StateValidationException(StateValidationErrorCode.OperationNotSupportedForPaymentDetailAdjustmentType);
            }
        }
    }
}
