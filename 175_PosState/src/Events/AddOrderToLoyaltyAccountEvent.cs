using System;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the AddOrderToLoyaltyAccountEvent. Implements the
    /// <see cref="IOrderEvent" /> interface.
    /// </summary>
    public class AddOrderToLoyaltyAccountEvent : EventBase, IOrderEvent
    {
        #region Fields
        private Guid _customerId;
        private Int64 _orderId;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the CustomerId property.
        /// </summary>
        public Guid CustomerId
        {
            get
            {
                return _customerId;
            }
        }

        /// <summary>
        /// Gets the OrderId property.
        /// </summary>
        public Int64 OrderId
        {
            get
            {
                return _orderId;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AddOrderToLoyaltyAccountEvent class.
        /// </summary>
        public AddOrderToLoyaltyAccountEvent() : base(Event.OrderAddedToLoyaltyAccount, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the AddOrderToLoyaltyAccountEvent class.
        /// </summary>
        /// <param name="customerId">The CustomerId.</param>
        /// <param name="orderId">The OrderId.</param>
        public AddOrderToLoyaltyAccountEvent(Guid customerId, Int64 orderId) : this()
        {
            _customerId = customerId;
            _orderId = orderId;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the object from the reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            // Read must consume the Guid and then the Int64 in the same order Write produced them,
            // because binary records carry no field names.
            base.Read(reader);
            _customerId = reader.ReadGuid();
            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Saves the object to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            // Keep this order identical to the binary Read method; adding a field means appending
            // it in both methods.
            base.Write(writer);
            writer.WriteGuid(_customerId);
            writer.WriteInt64(_orderId);
        }

        /// <summary>
        /// Loads the object from the XML reader.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            // An absent element keeps the current value, which after the parameterless constructor
            // is an empty Guid and zero.
            _customerId = reader.ReadGuid("CustomerId", _customerId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        /// <summary>
        /// Saves the object to the XML writer.
        /// </summary>
        /// <param name="writer">The XML writer.</param>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid("CustomerId", _customerId);
            writer.WriteInt64("OrderId", _orderId);
        }
        #endregion
    }

    #endregion
}
