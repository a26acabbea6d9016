/*
 * Setters for one payment detail: adjustment type, amount, employee, till, payment time and a
 * finalized flag.
 */
using System;

namespace Pos.State.Ordering
{
    public interface IEditablePaymentDetail
    {
        void SetAdjustmentType(PaymentDetailAdjustmentType adjustmentType);
        void SetAmount(decimal amount);
        void SetEmployeeId(int employeeId);
        void SetFinalized(bool finalized);
        void SetPaymentTime(DateTime paymentTime);
        void SetTillNumber(int tillNumber);
    }
}
