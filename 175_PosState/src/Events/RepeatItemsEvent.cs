using System.Linq;
using Syrator.Foundation;
using Pos.State.Events.Data;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when an item is repeated.
    /// </summary>
    [ShouldCloneState]
    public class RepeatItemsEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private long _orderId;
        /// <summary>
        /// No default is assigned, so this stays null until set by the constructor or a read.
        /// </summary>
        private RepeatItemDetails _repeatItemDetails;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets details about the repeat event raised.
        /// </summary>
        public RepeatItemDetails RepeatItemDetails
        {
            get { return _repeatItemDetails; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatItemsEvent"/> class.
        /// </summary>
        public RepeatItemsEvent()
            : base(Event.ItemsRepeated, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatItemsEvent"/> class.
        /// </summary>
        public RepeatItemsEvent(long orderId, RepeatItemDetails details)
            : this()
        {
            _orderId = orderId;
            // The caller's details object is stored by reference.
            _repeatItemDetails = details;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is order ID then repeat details.
            _orderId = reader.ReadInt64();
            _repeatItemDetails = reader.ReadObject<RepeatItemDetails>();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_orderId);
            writer.WriteObject(_repeatItemDetails);
        }
        #endregion

        #region XmlSerialization Code
        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            _orderId = reader.ReadInt64("OrderId", _orderId);
            // The XML element is named RepeatItemDetails, matching the name used by Write.
            _repeatItemDetails = reader.ReadObject<RepeatItemDetails>("RepeatItemDetails", _repeatItemDetails);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64("OrderId", _orderId);
            writer.WriteObject("RepeatItemDetails", _repeatItemDetails);
        }
        #endregion
    }
}
