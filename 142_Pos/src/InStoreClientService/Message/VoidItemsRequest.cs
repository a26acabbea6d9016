/*
 * A request to void items of one order: it names the item ids, a void reason, the approving
 * employee and an optional list of per-item additional data changes. Its binary form follows the
 * base fields with a presence flag for the change list, then the list, then the approver, order
 * id, item ids and void reason. The flag keeps a null list apart from an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrator.Foundation;
using Pos.State.Data;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class VoidItemsRequest : RequestBase,
        IOriginatingTerminalConnectionRequiredSingle
    {
        public int ApproverEmployeeId { get; set; }

        public long OrderId { get; set; }

        /// <summary>
        /// There is no setter, so only the constructor or Read can replace the list.
        /// </summary>
        [SerializeNull]
        private List<OrderItemAdditionalDataChange> _orderItemAdditionalDataChanges;
        public List<OrderItemAdditionalDataChange> OrderItemAdditionalDataChanges
        { 
            get { return _orderItemAdditionalDataChanges; }
        }
        
        public IdList OrderItemIds { get; set; }

        public int VoidReasonId { get; set; }

        public VoidItemsRequest()
        {
        }

        [JsonConstructor]
        public VoidItemsRequest(long orderId, int voidReasonId, int approverEmployeeId, IdList orderItemIds,  IEnumerable<OrderItemAdditionalDataChange> orderItemAdditionalDataChanges)
        {
            OrderId = orderId;
            VoidReasonId = voidReasonId;
            ApproverEmployeeId = approverEmployeeId;
            OrderItemIds = orderItemIds;
            // ToList copies the sequence, so later changes to the caller's collection are not
            // seen. A null argument leaves the list null.
            if (orderItemAdditionalDataChanges != null)
            {
                _orderItemAdditionalDataChanges = orderItemAdditionalDataChanges.ToList();
            }
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // True means a count and that many changes follow; false means the list was null.
            if (reader.ReadBoolean())
            {
                var additionalDataChangeCount = reader.ReadInt32();
                _orderItemAdditionalDataChanges = new List<OrderItemAdditionalDataChange>();
                for (var i = 0; i < additionalDataChangeCount; i++)
                {
                    var change =
                        reader.ReadObject<OrderItemAdditionalDataChange>();
                    _orderItemAdditionalDataChanges.Add(change);
                }
            }
            else
            {
                _orderItemAdditionalDataChanges = null;
            }
            ApproverEmployeeId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
            OrderItemIds = reader.ReadObject<IdList>();
            VoidReasonId = reader.ReadInt32();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // Example: a null list writes false alone. An empty list writes true then 0, and reads
            // back as an empty list. Two changes write true, 2, then both objects.
            if (_orderItemAdditionalDataChanges == null)
            {
                writer.WriteBoolean(false);
            }
            else
            {
                writer.WriteBoolean(true);
                writer.WriteInt32(_orderItemAdditionalDataChanges.Count);
                foreach (var change in _orderItemAdditionalDataChanges)
                {
                    writer.WriteObject(change);
                }
            }
            // Read takes these four fields in this same order, after the list.
            writer.WriteInt32(ApproverEmployeeId);
            writer.WriteInt64(OrderId);
            writer.WriteObject(OrderItemIds);
            writer.WriteInt32(VoidReasonId);
        }
    }
}
