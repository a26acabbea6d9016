using Syrator.Foundation;
using Pos.State.Events.Data;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when a combo is repeated.
    /// </summary>
    public class RepeatCombosEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private long _orderId;
        private RepeatComboDetails _details;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets details about the repeat call.
        /// </summary>
        public RepeatComboDetails Details
        {
            get { return _details; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatCombosEvent"/> class.
        /// </summary>
        public RepeatCombosEvent()
            : base(Event.CombosRepeated, true)
        {
            // Starts with an empty details object so a default-built event has something to write.
            _details = new RepeatComboDetails();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatCombosEvent"/> class.
        /// </summary>
        public RepeatCombosEvent(long orderId, RepeatComboDetails details)
            : this()
        {
            _orderId = orderId;
            // Replaces the default details with the caller's instance, shared by reference.
            _details = details;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // Binary order is order ID then details; Read and Write must keep it.
            _orderId = reader.ReadInt64();
            _details = reader.ReadObject<RepeatComboDetails>();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_orderId);
            writer.WriteObject(_details);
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
            // An absent Details element keeps the empty default from the constructor.
            _details = reader.ReadObject<RepeatComboDetails>("Details", _details);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64("OrderId", _orderId);
            writer.WriteObject("Details", _details);
        }
        #endregion
    }
}
