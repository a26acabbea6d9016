/*
 * Describes kitchen display reroutes: each item maps a kitchen view, along with an obsolete
 * terminal id, to a target kitchen queue id. A list type serializes a set of these items. Each
 * item writes all three integers in both binary and XML, and the list uses a count prefix in
 * binary and repeated RerouteKitchenDisplayDetail elements in XML.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    public class RerouteKitchenDisplayDetail : ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Deprecated this should not be used, it should use KitchenViewId
        /// </summary>
        [System.Obsolete]
        public int KitchenTerminalId { get; set; }
        public int KitchenViewId { get; set; }
        public int ToKitchenQueueId { get; set; }

        public RerouteKitchenDisplayDetail()
        {
        }

        /// <summary>
        /// Sets only the view and target queue ids; KitchenTerminalId stays zero.
        /// </summary>
        public RerouteKitchenDisplayDetail(int kitchenViewId, int toKitchenQueueId)
        {
            KitchenViewId = kitchenViewId;
            ToKitchenQueueId = toKitchenQueueId;
        }

        /// <summary>
        /// The obsolete KitchenTerminalId is still read and written first, which keeps the binary
        /// layout at three integers in this order.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            KitchenTerminalId = reader.ReadInt32();
            KitchenViewId = reader.ReadInt32();
            ToKitchenQueueId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(KitchenTerminalId);
            writer.WriteInt32(KitchenViewId);
            writer.WriteInt32(ToKitchenQueueId);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            KitchenTerminalId = reader.ReadInt32("KitchenTerminalId", KitchenTerminalId);
            KitchenViewId = reader.ReadInt32("KitchenViewId", KitchenViewId);
            ToKitchenQueueId = reader.ReadInt32("ToKitchenQueueId", ToKitchenQueueId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("KitchenTerminalId", KitchenTerminalId);
            writer.WriteInt32("KitchenViewId", KitchenViewId);
            writer.WriteInt32("ToKitchenQueueId", ToKitchenQueueId);
        }
    }

    /// <summary>
    /// Offers a capacity constructor, as List&lt;T&gt; does, for callers that know the size up
    /// front.
    /// </summary>
    public sealed class RerouteKitchenDisplayDetails : List<RerouteKitchenDisplayDetail>, ISerialize, IXmlSerialize
    {
        public RerouteKitchenDisplayDetails()
        {
        }

        public RerouteKitchenDisplayDetails(int capacity)
            : base(capacity)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            // The count precedes the items. For a count of 2, two details of three integers each
            // follow, and items are appended to the list.
            int count = reader.ReadInt32();
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                RerouteKitchenDisplayDetail item = reader.ReadObject<RerouteKitchenDisplayDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (RerouteKitchenDisplayDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("RerouteKitchenDisplayDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("RerouteKitchenDisplayDetail", this);
        }
    }
}
