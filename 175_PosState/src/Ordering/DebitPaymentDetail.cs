/*
 * A debit card payment detail that adds no fields to CardPaymentDetail. Its constructor forwards
 * every argument, and finalized stays true unless the caller says otherwise.
 */
using System;
using Syrator;
using Syrator.Credit;
using Syrator.Foundation;

namespace Pos.State.Ordering
{
    public class DebitPaymentDetail : CardPaymentDetail
    {
        public DebitPaymentDetail() { }

        public DebitPaymentDetail(PaymentDetailAdjustmentType adjustmentType, Int32 id, Decimal amount, Int32 employeeId,
            DateTime paymentTime, Int32 tillNumber, Decimal tipAmount, String authorizationCode, String cardToken, bool finalized = true)
            : base(adjustmentType, id, amount, employeeId, paymentTime, tillNumber, tipAmount, authorizationCode, cardToken, finalized)
        { }
    }
}
