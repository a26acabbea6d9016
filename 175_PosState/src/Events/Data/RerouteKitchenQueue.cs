/*
 * Describes kitchen queue reroutes: each item maps a kitchen queue id to a target queue id. A list
 * type serializes a set of these, with a count prefix in binary and repeated
 * RerouteKitchenQueueDetail elements in XML.
 */
using System.Collections.Generic;
using Syrator.Foundation;

namespace Pos.State.Events.Data
{
    public sealed class RerouteKitchenQueueDetails : List<RerouteKitchenQueueDetail>, ISerialize, IXmlSerialize
    {
        public RerouteKitchenQueueDetails()
        {
        }

        public RerouteKitchenQueueDetails(int capacity)
            : base(capacity)
        {
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Presizes to the incoming count and then appends, so Read expects an empty list.
            Capacity = count;
            for (int i = 0; i < count; i++)
            {
                RerouteKitchenQueueDetail item = reader.ReadObject<RerouteKitchenQueueDetail>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(Count);
            foreach (RerouteKitchenQueueDetail item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems("RerouteKitchenQueueDetail", this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems("RerouteKitchenQueueDetail", this);
        }
    }

    public class RerouteKitchenQueueDetail : ISerialize, IXmlSerialize
    {
        public int KitchenQueueId { get; set; }
        public int ToKitchenQueueId { get; set; }

        public RerouteKitchenQueueDetail()
        {
        }

        /// <summary>
        /// The first parameter becomes KitchenQueueId.
        /// </summary>
        public RerouteKitchenQueueDetail(int kitchenTerminalId, int toKitchenQueueId)
        {
            KitchenQueueId = kitchenTerminalId;
            ToKitchenQueueId = toKitchenQueueId;
        }

        /// <summary>
        /// The binary order is queue id, then target id, matched by Write.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            KitchenQueueId = reader.ReadInt32();
            ToKitchenQueueId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteInt32(KitchenQueueId);
            writer.WriteInt32(ToKitchenQueueId);
        }

        /// <summary>
        /// In XML, KitchenQueueId is stored under the element name KitchenTerminalId for both read
        /// and write. Both sides must keep that name, or existing XML will stop mapping to this
        /// property.
        /// </summary>
        void IXmlSerialize.Read(IXmlReader reader)
        {
            KitchenQueueId = reader.ReadInt32("KitchenTerminalId", KitchenQueueId);
            ToKitchenQueueId = reader.ReadInt32("ToKitchenQueueId", ToKitchenQueueId);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteInt32("KitchenTerminalId", KitchenQueueId);
            writer.WriteInt32("ToKitchenQueueId", ToKitchenQueueId);
        }
    }
}
