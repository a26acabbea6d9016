using Pos.State.Ordering;
using System;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the AddSurchargeEvent. Implements the <see cref="IOrderEvent" />
    /// and <see cref="IPaymentDeviceOrderEvent" /> interfaces.
    /// </summary>
    public class AddSurchargeEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        #region Fields
        private Int32 _orderNumber;
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the OrderSurcharge property.
        /// </summary>
        public OrderSurcharge OrderSurcharge { get; set; }

        /// <summary>
        /// Gets the OrderId property.
        /// </summary>
        public Int64 OrderId
        {
            get
            {
                // OrderId reads through OrderSurcharge, so it throws if OrderSurcharge is null, as
                // after the parameterless constructor.
                return OrderSurcharge.OrderId;
            }
        }

        /// <summary>
        /// Gets the OrderNumber property.
        /// </summary>
        public Int32 OrderNumber
        {
            get
            {
                return _orderNumber;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AddSurchargeEvent class.
        /// </summary>
        public AddSurchargeEvent() : base(Event.SurchargeAdded, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the AddSurchargeEvent class.
        /// </summary>
        /// <param name="orderNumber">The OrderNumber.</param>
        /// <param name="orderSurcharge">The OrderSurcharge.</param>
        public AddSurchargeEvent(Int32 orderNumber, OrderSurcharge orderSurcharge) : this()
        {
            _orderNumber = orderNumber;
            OrderSurcharge = orderSurcharge;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the object from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _orderNumber = reader.ReadInt32();
            // The surcharge is read without a null marker, so Write must always have a non-null
            // OrderSurcharge to match this stream.
            OrderSurcharge = reader.ReadObject<OrderSurcharge>();
        }

        /// <summary>
        /// Saves the object to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            // The order number precedes the surcharge; keep this order in step with the binary
            // Read method.
            writer.WriteInt32(_orderNumber);
            writer.WriteObject(OrderSurcharge);
        }

        /// <summary>
        /// Loads the object from the XML reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            _orderNumber = reader.ReadInt32("OrderNumber", _orderNumber);
            OrderSurcharge = reader.ReadObject("OrderSurcharge", OrderSurcharge);
        }

        /// <summary>
        /// Saves the object to the XML writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("OrderNumber", _orderNumber);
            writer.WriteObject("OrderSurcharge", OrderSurcharge);
        }
        #endregion
    }

    #endregion
}
