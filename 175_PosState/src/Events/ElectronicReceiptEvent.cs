using System.Text.Json.Serialization;
using Syrator.Foundation;
using Pos.State.Events.Data;

namespace Pos.State.Events
{
    /// <summary>
    /// ElectronicReceiptEvent
    /// </summary>
    public class ElectronicReceiptEvent : EventBase, IOrderEvent
    {
        #region Properties

        private string _emailAddress;

        /// <summary>
        /// The email address sent to.
        /// </summary>
        public string EmailAddress => _emailAddress;

        private long _orderId;

        /// <summary>
        /// ID of the order from which the receipt was sent
        /// </summary>
        public long OrderId => _orderId;

        #endregion

        #region Constructors

        /// <summary>
        /// ElectronicReceiptEvent
        /// </summary>
        public ElectronicReceiptEvent() : base(Event.ElectronicReceiptSent, true) { }

        /// <summary>
        /// ElectronicReceiptEvent
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="emailAddress"></param>
        public ElectronicReceiptEvent(long orderId, string emailAddress) : this()
        {
            _orderId = orderId;
            _emailAddress = emailAddress;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The email address comes first in binary. Write keeps the same order, and both must
            // change together.
            _emailAddress = reader.ReadString();
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // The address is written exactly as given. No format check is made here.
            writer.WriteString(_emailAddress);
            writer.WriteInt64(_orderId);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // A missing EmailAddress element keeps the current value, which is null after default
            // construction.
            _emailAddress = reader.ReadString(nameof(EmailAddress), _emailAddress);
            _orderId = reader.ReadInt64(nameof(OrderId), _orderId);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteString(nameof(EmailAddress), _emailAddress);
            writer.WriteInt64(nameof(OrderId), _orderId);
        }

        #endregion
    }
}
