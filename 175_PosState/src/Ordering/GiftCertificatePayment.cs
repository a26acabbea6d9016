/*
 * Represents a gift certificate tender, which adds no fields of its own to the generic payment and
 * uses plain PaymentDetail entries.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class GiftCertificatePayment : Payment<PaymentDetail>
    {
        public GiftCertificatePayment() : base(PaymentType.GiftCertificate, null)
        {
        }

        public GiftCertificatePayment(Int32 id, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, DateTime businessDate,
                                      DateTime paymentTime, Int32 employeeId, NameValuePairs additionalData = null)
            : base(PaymentType.GiftCertificate, id, tenderId, businessDate, additionalData)
        {
            // A new payment starts with a single Initial detail. The list is still empty here, so
            // GetNextDetailId gives that detail id 1.
            AddDetail(new PaymentDetail(PaymentDetailAdjustmentType.Initial, GetNextDetailId(), amount, employeeId, paymentTime,
                                        tillNumber, tipAmount));
        }

        [JsonConstructor]
        public GiftCertificatePayment(Int32 id, Int32 tenderId, DateTime businessDate, NameValuePairs additionalData)
            : base(PaymentType.GiftCertificate, id, tenderId, businessDate, additionalData)
        {
        }

        /// <summary>
        /// Copies through BinarySerializer. Clone(id) in the base class builds on this and then
        /// replaces the Id.
        /// </summary>
        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }
    }
}
