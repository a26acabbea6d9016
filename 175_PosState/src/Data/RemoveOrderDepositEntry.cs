/*
 * Records one order deposit to remove, by its id, together with the payment tied to it. Both
 * fields are set only through the constructor or a Read, so the object cannot be changed after it
 * is built.
 */
namespace Pos.State.Data
{
    using Syrator;
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State.Ordering;

    public class RemoveOrderDepositEntry : ISerialize, IXmlSerialize
    {
        private int _orderDepositId;

        /// <summary>
        /// Payment is an interface, so both formats hand it to PaymentSerializer instead of reading
        /// or writing its fields here.
        /// </summary>
        [SerializeNative]
        [XmlSerializeNative]
        private IPayment _payment;

        public RemoveOrderDepositEntry()
        {
        }

        [JsonConstructor]
        public RemoveOrderDepositEntry(int orderDepositId, IPayment payment)
        {
            this._orderDepositId = orderDepositId;
            this._payment = payment;
        }

        public int OrderDepositId
        {
            get { return this._orderDepositId; }
        }

        public IPayment Payment
        {
            get { return this._payment; }
        }

        /// <summary>
        /// The binary order is deposit id, then payment. Write keeps the same order, so a written
        /// entry reads back into the same fields.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this._orderDepositId = reader.ReadInt32();
            this._payment = PaymentSerializer.ReadIPayment(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(this._orderDepositId);
            PaymentSerializer.WriteIPayment(writer, this._payment);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            this._orderDepositId = reader.ReadInt32("OrderDepositId", this._orderDepositId);
            this._payment = PaymentSerializer.ReadIPayment(reader, "Payment", this._payment);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("OrderDepositId", this._orderDepositId);
            PaymentSerializer.WriteIPayment(writer, "Payment", this._payment);
        }
    }
}
