using Pos.State.Ordering;
using System;

namespace Pos.State.Events
{
    #region Serializable Class

    /// <summary>
    /// A class representing the ApplyPromotionEvent. Implements the <see cref="IOrderEvent" />
    /// and <see cref="IPaymentDeviceOrderEvent" /> interfaces.
    /// </summary>
    public class ApplyPromotionEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        #region Fields
        private OrderPromotion _orderPromotion;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the OrderId property.
        /// </summary>
        public Int64 OrderId
        {
            get
            {
                // OrderId reads through OrderPromotion, so it throws if no promotion has been set,
                // as after the parameterless constructor.
                return OrderPromotion.OrderId;
            }
        }

        /// <summary>Gets the OrderPromotion property.</summary>
        public OrderPromotion OrderPromotion
        {
            get
            {
                return _orderPromotion;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ApplyPromotionEvent class.
        /// </summary>
        public ApplyPromotionEvent() : base(Event.PromotionApplied, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ApplyPromotionEvent class.
        /// </summary>
        /// <param name="orderPromotion">The orderPromotion object.</param>
        public ApplyPromotionEvent(OrderPromotion orderPromotion) : this()
        {
            _orderPromotion = orderPromotion;
        }
        #endregion

        #region Methods
        /// <summary>Loads the object from the reader.</summary>
        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            // The promotion is read without a null marker, so Write must always be given a
            // non-null promotion for the stream to match.
            _orderPromotion = reader.ReadObject<OrderPromotion>();
        }

        /// <summary>Saves the object to the writer.</summary>
        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(_orderPromotion);
        }

        /// <summary>Loads the object from the XML reader.</summary>
        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            _orderPromotion = reader.ReadObject("OrderPromotion", _orderPromotion);
        }

        /// <summary>Saves the object to the XML writer.</summary>
        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteObject("OrderPromotion", _orderPromotion);
        }
        #endregion
    }

    #endregion
}
