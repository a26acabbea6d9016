/*
 * Base setters shared by the editable payment contracts: amount, tip, id, business and payment
 * times, and change.
 */
using System;
using System.ComponentModel;

namespace Pos.State.Ordering
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEditablePayment
    {
        void SetAmount(decimal amount);

        /// <summary>
        /// Change is set together with the time it was processed, and its owner is set separately
        /// by till and employee.
        /// </summary>
        void SetChange(decimal change, DateTime processTime);

        void SetChangeOwner(int tillNumber, int employeeId);
        void SetBusinessDate(DateTime businessDate);
        void SetId(int id);

        void SetPaymentTime(DateTime paymentTime);

        void SetTipAmount(decimal tipAmount);
    }
}
