/*
 * Stores an order id, a deposit-or-payment id and a flag saying which kind of id it is, and moves
 * them through the binary and XML serializers of Syrator.Foundation.
 */
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    public class BatchCloseCapture : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// The attributes name the XML element and its default, and XML Read and Write pass the
        /// same "Deposit" name and false default themselves, so the two must agree.
        /// </summary>
        [XmlSerializeDefault("false")]
        [XmlSerializeName("Deposit")]
        private bool _isDeposit;

        private long _orderId;
        private int _depositOrPaymentId;

        public int DepositOrPaymentId => _depositOrPaymentId;
        public bool IsDeposit => _isDeposit;
        public long OrderId => _orderId;

        public BatchCloseCapture() { }
        public BatchCloseCapture(long orderId, bool isDeposit, int depositOrPaymentId)
        {
            _orderId = orderId;
            _isDeposit = isDeposit;
            _depositOrPaymentId = depositOrPaymentId;
        }

        /// <summary>
        /// Fields are read in exactly the order Write emits them (bool, then 64-bit, then 32-bit),
        /// so reordering either method makes earlier binary data decode into the wrong fields.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _isDeposit = reader.ReadBoolean();
            _orderId = reader.ReadInt64();
            _depositOrPaymentId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteBoolean(_isDeposit);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_depositOrPaymentId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            _isDeposit = reader.ReadBoolean("Deposit", false);
            // The current field value is passed as the fallback, so on a new instance an absent
            // element leaves zero.
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _depositOrPaymentId = reader.ReadInt32("DepositOrPaymentId", _depositOrPaymentId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteBoolean("Deposit", _isDeposit, false);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("DepositOrPaymentId", _depositOrPaymentId);
        }
    }

}
