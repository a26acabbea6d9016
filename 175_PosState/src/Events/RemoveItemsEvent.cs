using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Syrator.Foundation;
using Pos.State.Data;

namespace Pos.State.Events
{
    /// <summary>
    /// The event that is raised when items are removed.
    /// </summary>
    [ShouldCloneState]
    public class RemoveItemsEvent : EventBase
        , IOrderEvent
        , IPaymentDeviceOrderEvent
    {
        private long _orderId;
        /// <summary>
        /// May be null, and null is kept distinct from an empty list in both serialized forms.
        /// </summary>
        [SerializeNull]
        private List<OrderItemAdditionalDataChange> _orderItemAdditionalDataChanges;
        private IdList _orderItemIds;

        /// <summary>
        /// Gets the order ID.
        /// </summary>
        public long OrderId
        {
            get { return _orderId; }
        }

        /// <summary>
        /// Gets the order item additional data changes.
        /// </summary>
        public List<OrderItemAdditionalDataChange> OrderItemAdditionalDataChanges
        {
            get { return _orderItemAdditionalDataChanges; }
        }

        /// <summary>
        /// Gets the order item IDs.
        /// </summary>
        public IdList OrderItemIds
        {
            get { return _orderItemIds; }
        }

        #region Serialization Code
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveItemsEvent"/> class.
        /// </summary>
        public RemoveItemsEvent()
            : base(Event.ItemsRemoved, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveItemsEvent"/> class.
        /// </summary>
        [JsonConstructor]
        public RemoveItemsEvent(long orderId, IdList orderItemIds, IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges)
            : this()
        {
            _orderId = orderId;
            _orderItemIds = orderItemIds;

            // A null argument leaves the field null instead of creating an empty list, so readers
            // must allow for null.
            if (orderItemAdditionalDataChanges != null)
            {
                // Copies the sequence into a new list, so later changes to the caller's collection
                // do not reach this event.
                _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges.ToList();
            }
        }

        /// <summary>
        /// Creates itself from serialized data.
        /// </summary>
        /// <param name="reader">The serialization reader.</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            _orderId = reader.ReadInt64();
            // A leading flag tells null apart from empty: false means null, true is followed by a
            // count and that many entries. For example, two changes are written as true, 2,
            // change, change.
            if (reader.ReadBoolean())
            {
                int count = reader.ReadInt32();
                // The count is used only as the initial capacity; the loop still reads exactly
                // count objects.
                _orderItemAdditionalDataChanges = new List<OrderItemAdditionalDataChange>(count);

                for (int x = 0; x < count; x++)
                {
                    var value = reader.ReadObject<OrderItemAdditionalDataChange>();
                    _orderItemAdditionalDataChanges.Add(value);
                }
            }
            else
            {
                _orderItemAdditionalDataChanges = null;
            }

            _orderItemIds = reader.ReadObject<IdList>();
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64(_orderId);
            // Write emits the same flag, count and items layout that Read expects, so the two
            // methods must change together.
            if (_orderItemAdditionalDataChanges == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);
                writer.WriteInt32(_orderItemAdditionalDataChanges.Count);
                foreach (var value in _orderItemAdditionalDataChanges)
                {
                    writer.WriteObject(value);
                }
            }
            writer.WriteObject(_orderItemIds);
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
            // XML stores one OrderItemAdditionalDataChange element per entry inside
            // OrderItemAdditionalDataChanges.
            _orderItemAdditionalDataChanges = reader.ReadObjectList<List<OrderItemAdditionalDataChange>, OrderItemAdditionalDataChange>("OrderItemAdditionalDataChanges", "OrderItemAdditionalDataChange", _orderItemAdditionalDataChanges, XmlReadListOptions.None);
            _orderItemIds = reader.ReadInt32List<IdList>("OrderItemIds", "OrderItemId", _orderItemIds, XmlReadListOptions.None);
        }

        /// <summary>
        /// Writes itself out to serialized data.
        /// </summary>
        /// <param name="writer">The serialization writer.</param>
        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);

            writer.WriteInt64("OrderId", _orderId);
            writer.WriteObjectList("OrderItemAdditionalDataChanges", "OrderItemAdditionalDataChange", _orderItemAdditionalDataChanges);
            writer.WriteInt32List("OrderItemIds", "OrderItemId", _orderItemIds);
        }
        #endregion
    }   
}
