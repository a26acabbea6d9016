using Syrator.Foundation;
using Pos.State.Events;

namespace Pos.State.Persistence.Conversion.V22
{
    /// <summary>
    /// Version 2.2 of a Payment Adjustmentments Removed Event. This is needed to keep conversion details.
    /// </summary>
    /// <seealso cref="T:Pos.State.Events.EventBase" />
    /// <seealso cref="T:Pos.State.Events.IOrderEvent" />
    public class PaymentAdjustmentsRemovedEvent : EventBase, IOrderEvent
    {
        [XmlSerializeName("IsSettled")]
        private bool _isSettled;

        private int _newPaymentDetailId;

        private long _orderId;

        private int _paymentId;

        private short _terminalTransactionNumber;
        private int _tillNumber;

        /// <summary>
        /// Gets the is settled.
        /// </summary>
        /// <value>The is settled.</value>
        public bool IsSettled => _isSettled;

        /// <summary>
        /// Gets the new payment detail ID.
        /// </summary>
        /// <value>The new payment detail ID.</value>
        public int NewPaymentDetailId => _newPaymentDetailId;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        /// <value>The order ID.</value>
        public long OrderId => _orderId;

        /// <summary>
        /// Gets the payment ID.
        /// </summary>
        /// <value>The payment ID.</value>
        public int PaymentId => _paymentId;

        /// <summary>
        /// Gets the terminal transaction number.
        /// </summary>
        /// <value>The terminal transaction number.</value>
        public short TerminalTransactionNumber => _terminalTransactionNumber;

        /// <summary>
        /// Gets the till number.
        /// </summary>
        /// <value>
        /// The till number.
        /// </value>
        public int TillNumber => _tillNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentAdjustmentsRemovedEvent"/> class.
        /// </summary>
        public PaymentAdjustmentsRemovedEvent()
            : base(Event.PaymentAdjustmentsRemoved, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentAdjustmentsRemovedEvent"/> class.
        /// </summary>
        /// <param name="orderId">The order ID.</param>
        /// <param name="paymentId">The payment ID.</param>
        /// <param name="newPaymentDetailId">The new payment detail ID.</param>
        /// <param name="tillNumber">The till number.</param>
        /// <param name="terminalTransactionNumber">The terminal transaction number.</param>
        /// <param name="isSettled">if set to <c>true</c> [is settled].</param>
        public PaymentAdjustmentsRemovedEvent(long orderId, int paymentId, int newPaymentDetailId, int tillNumber, short terminalTransactionNumber, bool isSettled)
            : this()
        {
            // The public constructor chains to the parameterless one so the event type is always
            // set to PaymentAdjustmentsRemoved before fields are filled.
            _orderId = orderId;
            _paymentId = paymentId;
            _newPaymentDetailId = newPaymentDetailId;
            _tillNumber = tillNumber;
            _terminalTransactionNumber = terminalTransactionNumber;
            _isSettled = isSettled;
        }

        /// <summary>
        /// Reads the object from a binary stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        protected override void Read(IReader reader)
        {
            // The binary layout is positional: fields are read in exactly the order Write emits
            // them, starting after the base fields, so reordering either method alone misreads
            // every stored event.
            base.Read(reader);
            // The order here is alphabetical by field name, not the constructor's parameter order;
            // keep it matched to Write rather than to the constructor.
            _isSettled = reader.ReadBoolean();
            _newPaymentDetailId = reader.ReadInt32();
            _orderId = reader.ReadInt64();
            _paymentId = reader.ReadInt32();
            _terminalTransactionNumber = reader.ReadInt16();
            _tillNumber = reader.ReadInt32();
        }

        /// <summary>
        /// Writes the object as binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        protected override void Write(IWriter writer)
        {
            // Must stay the mirror image of Read(IReader); any field added must go at the same
            // position in both, or older saved streams stop decoding.
            base.Write(writer);
            writer.WriteBoolean(_isSettled);
            writer.WriteInt32(_newPaymentDetailId);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_paymentId);
            writer.WriteInt16(_terminalTransactionNumber);
            writer.WriteInt32(_tillNumber);
        }

        /// <summary>
        /// Overridden. Reads the object as Xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // Each XML value falls back to the current field value when the element is absent, so
            // a missing element leaves the constructor default (false or zero) in place.
            _isSettled = reader.ReadBoolean("IsSettled", _isSettled);
            _newPaymentDetailId = reader.ReadInt32("NewPaymentDetailId", _newPaymentDetailId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _paymentId = reader.ReadInt32("PaymentId", _paymentId);
            // Stored as a 16-bit value; a terminal transaction number outside the short range
            // cannot round-trip through either format.
            _terminalTransactionNumber = reader.ReadInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            _tillNumber = reader.ReadInt32("TillNumber", _tillNumber);
        }

        /// <summary>
        /// Overridden. Writes the object as xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            // Element names written here must match the names Read looks up, including the
            // "IsSettled" name fixed by the field attribute.
            base.Write(writer);
            writer.WriteBoolean("IsSettled", _isSettled);
            writer.WriteInt32("NewPaymentDetailId", _newPaymentDetailId);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("PaymentId", _paymentId);
            writer.WriteInt16("TerminalTransactionNumber", _terminalTransactionNumber);
            writer.WriteInt32("TillNumber", _tillNumber);
        }
    }
}
