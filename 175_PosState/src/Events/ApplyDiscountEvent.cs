using Pos.State.Ordering;
using System;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the ApplyDiscountEvent. Implements the <see cref="IOrderEvent" />
    /// and <see cref="IPaymentDeviceOrderEvent" /> interfaces.
    /// </summary>
    public class ApplyDiscountEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        #region Fields
        private OrderDiscount _orderDiscount;
        #endregion
        #region Properties
        /// <summary>Gets the OrderDiscount property.</summary>
        public OrderDiscount OrderDiscount
        {
            get
            {
                return _orderDiscount;
            }
        }

        /// <summary>
        /// Gets the OrderId property.
        /// </summary>
        public Int64 OrderId
        {
            get
            {
                // OrderId reads through OrderDiscount, so it throws if no discount has been set,
                // as after the parameterless constructor.
                return OrderDiscount.OrderId;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ApplyDiscountEvent class.
        /// </summary>
        public ApplyDiscountEvent() : base(Event.DiscountApplied, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ApplyDiscountEvent class.
        /// </summary>
        /// <param name="orderDiscount">The orderDiscount object.</param>
        public ApplyDiscountEvent(OrderDiscount orderDiscount) : this()
        {
            _orderDiscount = orderDiscount;
        }
        #endregion

        #region Methods
        /// <summary>Loads the object from the reader.</summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            // The discount is read without a null marker, so Write must always be given a non-null
            // discount for the stream to match.
            _orderDiscount = reader.ReadObject<OrderDiscount>();
        }

        /// <summary>Saves the object to the writer.</summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(_orderDiscount);
        }

        /// <summary>Loads the object from the XML reader.</summary>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            _orderDiscount = reader.ReadObject("OrderDiscount", _orderDiscount);
        }

        /// <summary>Saves the object to the XML writer.</summary>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject("OrderDiscount", _orderDiscount);
        }
        #endregion
    }

    #endregion
}
