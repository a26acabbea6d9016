/*
 * Records a cash tender as a Payment whose amounts live in plain PaymentDetail entries. The full
 * constructor stores the amount and tip as one initial detail. The JSON constructor restores only
 * header values such as business date, source, tender, type and deposit id, and adds no detail.
 * Clone goes through BinarySerializer rather than copying fields by hand.
 */
using System;
using System.Xml.Serialization;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Syrator;
using Pos.State.Ordering;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class CashPayment : Payment<PaymentDetail>
    {
        public CashPayment() : base(PaymentType.Cash, null, PaymentSource.Default) { }

        [JsonConstructor]
        public CashPayment(System.DateTime businessDate, PaymentSource source, System.Int32 tenderId, PaymentType type, NameValuePairs additionalData, System.Int32? depositId)
            : base(businessDate, source, tenderId, type, additionalData, depositId)
        {
        }
        public CashPayment(System.Int32 id, System.Int32 tenderId, System.Int32 tillNumber, System.Decimal amount, System.Decimal tipAmount,
            System.DateTime businessDate, System.DateTime paymentTime, System.Int32 employeeId, NameValuePairs additionalData = null) : base(PaymentType.Cash, id, tenderId, businessDate, additionalData, PaymentSource.Default)
        {
            // The detail id is taken from GetNextDetailId before AddDetail runs. The trailing true
            // creates this initial entry already finalized.
            this.AddDetail(new PaymentDetail(PaymentDetailAdjustmentType.Initial, this.GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, tipAmount, true));
        }

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }
    }
}
