/*
 * Event recording that adjustments were removed from a payment detail on an order. It names the
 * payment, the old and new payment detail ids, the till, and the terminal's transaction number.
 * The constructor fixes all six values and getters expose them. After the base fields, both
 * serializers write the new detail id, order id, detail id, payment id, transaction number and
 * till number, in that order.
 */
#region

using Syrator.Foundation;

#endregion

namespace Pos.State.Events
{
    public class PaymentAdjustmentsRemovedEvent : EventBase, IOrderEvent
    {
        private int _newPaymentDetailId;
        private long _orderId;
        private int _paymentDetailId;
        private int _paymentId;
        /// <summary>
        /// A short, so its range is -32768 to 32767. It is written with the Int16 methods in both
        /// forms.
        /// </summary>
        private short _terminalTransactionNumber;
        private int _tillNumber;

        public PaymentAdjustmentsRemovedEvent()
            : base(Event.PaymentAdjustmentsRemoved, true)
        {
        }

        /// <summary>
        /// The argument order (orderId, paymentId, paymentDetailId, newPaymentDetailId, ...)
        /// differs from the serialized order. Three of the arguments are ints, so swapping
        /// paymentDetailId and newPaymentDetailId still compiles.
        /// </summary>
        public PaymentAdjustmentsRemovedEvent(long orderId, int paymentId, int paymentDetailId, int newPaymentDetailId,
            int tillNumber, short terminalTransactionNumber)
            : this()
        {
            _orderId = orderId;
            _paymentDetailId = paymentDetailId;
            _paymentId = paymentId;
            _newPaymentDetailId = newPaymentDetailId;
            _tillNumber = tillNumber;
            _terminalTransactionNumber = terminalTransactionNumber;
        }

        public int NewPaymentDetailId
        {
            get { return _newPaymentDetailId; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public int PaymentDetailId
        {
            get { return _paymentDetailId; }
        }

        public int PaymentId
        {
            get { return _paymentId; }
        }

        public short TerminalTransactionNumber
        {
            get { return _terminalTransactionNumber; }
        }

        public int TillNumber
        {
            get { return _tillNumber; }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Values come back in the exact sequence Write emits them. Adding or moving a field in
            // one method but not the other shifts every later value.
            _newPaymentDetailId = reader.ReadInt32();
            _orderId = reader.ReadInt64();
            _paymentDetailId = reader.ReadInt32();
            _paymentId = reader.ReadInt32();
            _terminalTransactionNumber = reader.ReadInt16();
            _tillNumber = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_newPaymentDetailId);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_paymentDetailId);
            writer.WriteInt32(_paymentId);
            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteInt32(_tillNumber);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // XML finds each value by element name, so its order matters less than in binary. The
            // current field value is passed along with each name.
            _newPaymentDetailId = reader.ReadInt32("NewPaymentDetailId", _newPaymentDetailId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _paymentDetailId = reader.ReadInt32("PaymentDetailId", _paymentDetailId);
            _paymentId = reader.ReadInt32("PaymentId", _paymentId);
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            _tillNumber = reader.ReadInt32("TillNumber", _tillNumber);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("NewPaymentDetailId", _newPaymentDetailId);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("PaymentDetailId", _paymentDetailId);
            writer.WriteInt32("PaymentId", _paymentId);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            writer.WriteInt32("TillNumber", _tillNumber);
        }
    }
}
