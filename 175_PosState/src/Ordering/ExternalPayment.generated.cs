/*
 * Records a payment of the External type as a Payment with plain PaymentDetail entries and no
 * fields of its own. The full constructor stores amount and tip in one finalized initial detail.
 * The JSON constructor takes only id, tender, business date and additional data. Every constructor
 * uses PaymentSource.Default. The binary and XML overrides defer entirely to the base.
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
    public class ExternalPayment : Payment<PaymentDetail>
    {
        public ExternalPayment() : base(PaymentType.External, null, PaymentSource.Default) { }

        public ExternalPayment(System.Int32 id, System.Int32 tenderId, System.Int32 tillNumber, System.Decimal amount, System.Decimal tipAmount,
            System.DateTime businessDate, System.DateTime paymentTime, System.Int32 employeeId, NameValuePairs additionalData) : base(PaymentType.External, id, tenderId, businessDate, additionalData, PaymentSource.Default)
        {
            this.AddDetail(new PaymentDetail(PaymentDetailAdjustmentType.Initial, this.GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, tipAmount, true));
        }

        /// <summary>
        /// Has no amount, tip or employee parameters, so it adds no detail itself.
        /// </summary>
        [JsonConstructor]
        public ExternalPayment(
            System.Int32 id
            , System.Int32 tenderId
            , System.DateTime businessDate
            , NameValuePairs additionalData
            ) : base(PaymentType.External, id, tenderId, businessDate, additionalData, PaymentSource.Default)
        {
        }

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// Pass-throughs. A field added to this class would need matching, equally ordered reads
        /// and writes here.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
        }
    }
}
