/*
 * Records a check tender. Like cash, it keeps the amount and tip in a single initial
 * PaymentDetail, and it also carries the check number on the payment itself. The number can be set
 * only through the constructors. The binary and XML Read/Write overrides persist it, and each
 * calls the base first, so the check number always follows the base fields in the stream.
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
    public class CheckPayment : Payment<PaymentDetail>
    {
        /// <summary>
        /// May be null. The binary pair uses ReadStringNull and WriteStringNull, so null survives a
        /// round trip instead of being read back as text.
        /// </summary>
        [SerializeNull] 
        private string _checkNumber;
        public string CheckNumber
        {
            get { return _checkNumber; }
        }
        public CheckPayment() : base(PaymentType.Check, null, PaymentSource.Default) { }

        public CheckPayment(System.Int32 id, System.Int32 tenderId, System.Int32 tillNumber, System.Decimal amount, System.Decimal tipAmount,
            System.String checkNumber, System.DateTime businessDate, System.DateTime paymentTime, System.Int32 employeeId, NameValuePairs additionalData = null) : base(PaymentType.Check, id, tenderId, businessDate, additionalData, PaymentSource.Default)
        {
            this._checkNumber = checkNumber;
            this.AddDetail(new PaymentDetail(PaymentDetailAdjustmentType.Initial, this.GetNextDetailId(), amount, employeeId, paymentTime, tillNumber, tipAmount, true));
        }

        [JsonConstructor]
        public CheckPayment(System.String checkNumber, System.DateTime businessDate, PaymentSource source, System.Int32 tenderId, PaymentType type, NameValuePairs additionalData, System.Int32? depositId)
            : base(businessDate, source, tenderId, type, additionalData, depositId)
        {
            this._checkNumber = checkNumber;
        }

        public override IPayment Clone()
        {
            return BinarySerializer.Clone(this);
        }

        /// <summary>
        /// Must mirror Write exactly: base fields first, then the nullable check number. Adding a
        /// field to only one side would shift every value read after it.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _checkNumber = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteStringNull(_checkNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // When the CheckNumber element is absent, the current value is kept. After the
            // parameterless constructor that value is null.
            _checkNumber = reader.ReadString("CheckNumber", _checkNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteString("CheckNumber", _checkNumber);
        }
    }
}
