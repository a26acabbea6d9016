/*
 * Represents a payment charged to a house account, adding the account's numeric id and account
 * number to the generic payment. The constructors set the account fields, and so do the binary and
 * XML readers. Each reader calls the base first, so the shared payment data comes before the
 * account data. Clone copies the whole object through BinarySerializer.
 */
using System;
using Syrator;
using Syrator.Foundation;
using Syrator.Foundation.Serialization;
using Newtonsoft.Json;

namespace Pos.State.Ordering
{
    public class HouseAccountPayment : Payment<PaymentDetail>
    {
        public Int32 AccountId { get; private set; }
        public String AccountNumber { get; private set; }

        public HouseAccountPayment() : base(PaymentType.HouseAccount, null)
        {
        }

        /// <summary>
        /// Records the account, then adds one Initial detail carrying the amount, tip, till,
        /// employee and time. With an empty list, that detail gets id 1.
        /// </summary>
        public HouseAccountPayment(Int32 id, Int32 tenderId, Int32 tillNumber, Decimal amount, Decimal tipAmount, Int32 accountId,
                                   String accountNumber, DateTime businessDate, DateTime paymentTime, Int32 employeeId,
                                   NameValuePairs additionalData) : base(PaymentType.HouseAccount, id, tenderId, businessDate, additionalData)
        {
            AccountId = accountId;
            AccountNumber = accountNumber;
            AddDetail(new PaymentDetail(PaymentDetailAdjustmentType.Initial, GetNextDetailId(), amount, employeeId, paymentTime,
                                        tillNumber, tipAmount));
        }

        /// <summary>
        /// Unlike the constructor above, this one adds no detail, so Details stays empty until
        /// details are added.
        /// </summary>
        [JsonConstructor]
        public HouseAccountPayment(Int32 accountId, String accountNumber, Int32 id, Int32 tenderId, DateTime businessDate, NameValuePairs additionalData)
            : base(PaymentType.HouseAccount, id, tenderId, businessDate, additionalData)
        {
            AccountId = accountId;
            AccountNumber = accountNumber;
        }

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// The account fields follow the base payment data, in the same order Write emits them. The
        /// two methods must change together.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            AccountId = reader.ReadInt32();
            AccountNumber = reader.ReadString();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32(AccountId);
            writer.WriteString(AccountNumber);
        }

        /// <summary>
        /// XML element names match those in the XML Write below.
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            AccountId = reader.ReadInt32("AccountId", AccountId);
            AccountNumber = reader.ReadString("AccountNumber", AccountNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt32("AccountId", AccountId);
            writer.WriteString("AccountNumber", AccountNumber);
        }
    }
}
