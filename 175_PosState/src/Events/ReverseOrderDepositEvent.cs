using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to reverse a order deposit
    /// </summary>
    public class ReverseOrderDepositEvent : EventBase, IOrderEvent
    {
        /// <summary>
        /// Amount is decimal so deposit values keep exact cents through both forms.
        /// </summary>
        private decimal _amount;

        /// <summary>
        /// The order id is a long while the deposit id is an int; the binary reader must use
        /// matching widths or the stream misaligns.
        /// </summary>
        private long _orderId;
        private int _orderDepositId;

        /// <summary>
        /// This will return the order id
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// This will return the order deposit id
        /// </summary>
        public int OrderDepositId
        {
            get { return _orderDepositId; }
        }

        /// <summary>
        /// This will return the deposit amount
        /// </summary>
        public decimal Amount
        {
            get { return _amount; }
        }

        /// <summary>
        /// Reverse a order deposit
        /// </summary>
        public ReverseOrderDepositEvent() : base(Event.OrderDepositReversed, true)
        {
        }

        /// <summary>
        /// Reverse a order deposit
        /// </summary>
        public ReverseOrderDepositEvent(long orderId, int orderDepositId, decimal amount)
            : this()
        {
            _orderId = orderId;
            _orderDepositId = orderDepositId;
            _amount = amount;
        }

        #region Read/Save/Write

        /// <summary>
        /// A method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _orderId = reader.ReadInt64();
            // Order id, deposit id, amount is the binary layout; Write uses the same sequence.
            _orderDepositId = reader.ReadInt32();
            _amount = reader.ReadDecimal();
        }

        /// <summary>
        /// A method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_orderDepositId);
            writer.WriteDecimal(_amount);
        }

        /// <summary>
        /// A method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _orderId = reader.ReadInt64("OrderId", _orderId);
            _orderDepositId = reader.ReadInt32("OrderDepositId", _orderDepositId);
            // A missing element keeps the current field value, which is zero after the
            // parameterless constructor.
            _amount = reader.ReadDecimal("Amount", _amount);
        }

        /// <summary>
        /// A method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteInt32("OrderDepositId", _orderDepositId);
            writer.WriteDecimal("Amount", _amount);
        }

        #endregion
    }
}
