using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Pos.State.Data;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when payments are removed.
    /// </summary>
    public class RemovePaymentsEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        /// <summary>
        /// No default is assigned; Write reads Count, so this list must be set before the event is
        /// written.
        /// </summary>
        private List<RemovePaymentDetail> _payments;
        private long _orderId;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets a list of payment information for the payments that were removed (voided).
        /// </summary>
        public List<RemovePaymentDetail> Payments
        {
            get { return _payments; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePaymentsEvent"/> class.
        /// </summary>
        public RemovePaymentsEvent()
            : base(Event.PaymentsRemoved, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePaymentsEvent"/> class.
        /// </summary>
        public RemovePaymentsEvent(long orderId, List<RemovePaymentDetail> payments)
            : this()
        {
            _orderId = orderId;
            // The caller's list is stored by reference.
            _payments = payments;
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The binary form is a count followed by that many payment details, then the order ID.
            int count = reader.ReadInt32();
            // The count is used only as the initial capacity; exactly count items are read.
            _payments = new List<RemovePaymentDetail>(count);
            for (int x = 0; x < count; x++)
            {
                RemovePaymentDetail value = reader.ReadObject<RemovePaymentDetail>();
                _payments.Add(value);
            }

            _orderId = reader.ReadInt64();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Writes the count first so Read knows how many payment details follow.
            writer.WriteInt32(_payments.Count);
            foreach (RemovePaymentDetail value in _payments)
            {
                writer.WriteObject(value);
            }

            writer.WriteInt64(_orderId);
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

            // Payments are stored as Payment elements inside a Payments element.
            _payments = reader.ReadObjectList<List<RemovePaymentDetail>, RemovePaymentDetail>("Payments", "Payment", _payments, XmlReadListOptions.None);
            _orderId = reader.ReadInt64("OrderId", _orderId);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteObjectList("Payments", "Payment", _payments);
            writer.WriteInt64("OrderId", _orderId);
        }
        #endregion
    }
}
