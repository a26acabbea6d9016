using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to send a reminder email
    /// </summary>
    public class SendReminderEmailEvent : EventBase, IOrderEvent
    {
        /// <summary>
        /// The order id is the only field this event adds to the base.
        /// </summary>
        private long _orderId;

        /// <summary>
        /// This will return the order id
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Send a reminder email
        /// </summary>
        public SendReminderEmailEvent() : base(Event.ReminderEmailSent, true)
        {
        }

        /// <summary>
        /// Send a reminder email
        /// </summary>
        public SendReminderEmailEvent(long orderId) : this()
        {
            // Only the order id is captured; the event kind comes from the chained constructor.
            _orderId = orderId;
        }

        #region Read/Save/Write

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64(_orderId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Read(IXmlReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        /// <summary>
        /// Method to override
        /// </summary>
        protected override void Write(IXmlWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteInt64("OrderId", _orderId);
        }

        #endregion
    }
}
