/*
 * Records that items on an order were voided, with the approver, the void reason, the voided item
 * ids and an optional list of additional-data changes for those items. A null change list and an
 * empty one are different states. The binary format writes a presence flag so that null survives a
 * round trip, and the constructor copies the list only when one is given. Fields are exposed
 * read-only and set by a constructor or by Read, and each Read follows its Write's order after the
 * base class's part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pos.State.Data;
using Newtonsoft.Json;

namespace Pos.State.Events
{
    [ShouldCloneState]
    public class VoidItemsEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        private int _approverEmployeeId;
        private long _orderId;

        [Syrator.Foundation.SerializeNull]
        private List<OrderItemAdditionalDataChange> _orderItemAdditionalDataChanges;

        private IdList _orderItemIds;
        private int _voidReasonId;

        public int ApproverEmployeeId
        {
            get { return _approverEmployeeId; }
        }

        public long OrderId
        {
            get { return _orderId; }
        }

        public List<OrderItemAdditionalDataChange> OrderItemAdditionalDataChanges
        {
            get { return _orderItemAdditionalDataChanges; }
        }

        public IdList OrderItemIds
        {
            get { return _orderItemIds; }
        }

        public int VoidReasonId
        {
            get { return _voidReasonId; }
        }

        public VoidItemsEvent() : base(Event.ItemsVoided, true)
        {
            /* Do Nothing */
        }

        /// <summary>
        /// Json.NET uses this constructor when deserializing, matching JSON property names to these
        /// parameter names.
        /// </summary>
        [JsonConstructor]
        public VoidItemsEvent(
            long orderId,
            int voidReasonId,
            int approverEmployeeId,
            IdList orderItemIds,
            IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges)
            : this()
        {
            _orderId = orderId;
            _voidReasonId = voidReasonId;
            _approverEmployeeId = approverEmployeeId;
            _orderItemIds = orderItemIds;
            
            // ToList copies the sequence into a new list, so later changes to the caller's
            // collection do not reach the event. A null argument is left as null rather than
            // turned into an empty list.
            if(orderItemAdditionalDataChanges != null)
            {
                _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges.ToList();
            }
        }

        #region Read

        protected override void Read(Syrator.Foundation.IReader reader)
        {
            base.Read(reader);
            _approverEmployeeId = reader.ReadInt32();
            _orderId = reader.ReadInt64();

            // A false flag means the list was null when written. A true flag is followed by the
            // count and then that many objects.
            if(reader.ReadBoolean())
            {
                int count = reader.ReadInt32();
                _orderItemAdditionalDataChanges = new List<OrderItemAdditionalDataChange>(count);
                for(int i = 0; i < count; i++)
                {
                    var c = reader.ReadObject<OrderItemAdditionalDataChange>();
                    _orderItemAdditionalDataChanges.Add(c);
                }
            }
            else
            {
                _orderItemAdditionalDataChanges = null;
            }

            // The item ids and the reason id come after the optional list in both directions. The
            // flag and count must be read exactly as written for these values to line up.
            _orderItemIds = reader.ReadObject<IdList>();
            _voidReasonId = reader.ReadInt32();
        }

        protected override void Read(Syrator.Foundation.IXmlReader reader)
        {
            base.Read(reader);
            _approverEmployeeId = reader.ReadInt32("ApproverEmployeeId", _approverEmployeeId);
            _orderId = reader.ReadInt64("OrderId", _orderId);
            // XML has no separate presence flag. The list goes under
            // OrderItemAdditionalDataChanges, with one OrderItemAdditionalDataChange element per
            // change.
            _orderItemAdditionalDataChanges = reader.ReadObjectList("OrderItemAdditionalDataChanges", "OrderItemAdditionalDataChange", _orderItemAdditionalDataChanges);
            _orderItemIds = reader.ReadInt32List("OrderItemIds", "OrderItemId", _orderItemIds);
            _voidReasonId = reader.ReadInt32("VoidReasonId", _voidReasonId);
        }

        #endregion //Read

        #region Write

        protected override void Write(Syrator.Foundation.IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(_approverEmployeeId);
            writer.WriteInt64(_orderId);

            // For example, two changes write true, 2, then both objects; no list writes just
            // false; and an empty list writes true, 0.
            if(_orderItemAdditionalDataChanges == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);

                writer.WriteInt32(_orderItemAdditionalDataChanges.Count);

                foreach(var change in _orderItemAdditionalDataChanges)
                {
                    writer.WriteObject(change);
                }
            }

            writer.WriteObject(_orderItemIds);
            writer.WriteInt32(_voidReasonId);
        }

        protected override void Write(Syrator.Foundation.IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32("ApproverEmployeeId", _approverEmployeeId);
            writer.WriteInt64("OrderId", _orderId);
            writer.WriteObjectList("OrderItemAdditionalDataChanges", "OrderItemAdditionalDataChange", _orderItemAdditionalDataChanges);
            writer.WriteInt32List("OrderItemIds", "OrderItemId", _orderItemIds);
            writer.WriteInt32("VoidReasonId", _voidReasonId);
        }
        #endregion //Write
    }
}
