/*
 * Sends a kitchen view id, a target kitchen queue id and a persist flag. They are written after
 * the base request fields and read back in the same order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reroutes a kitchen display to another kitchen queue, for good when persisted.
    /// </summary>
    [XmlSerializeIgnore]
    public class RerouteKitchenDisplayRequest : RequestBase
    {
        public int KitchenViewId { get; private set; }

        public int ToKitchenQueueId { get; private set; }

        public bool Persist { get; private set; }

        public RerouteKitchenDisplayRequest()
        {
        }

        /// <summary>
        /// Newtonsoft.Json matches kitchenViewId, toKitchenQueueId and persist to the properties by
        /// name. The binary form uses no names at all, only the order in Read and Write.
        /// </summary>
        [JsonConstructor]
        public RerouteKitchenDisplayRequest(int kitchenViewId, int toKitchenQueueId, bool persist)
        {
            KitchenViewId = kitchenViewId;
            ToKitchenQueueId = toKitchenQueueId;
            Persist = persist;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            KitchenViewId = reader.ReadInt32();
            ToKitchenQueueId = reader.ReadInt32();
            Persist = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(KitchenViewId);
            writer.WriteInt32(ToKitchenQueueId);
            writer.WriteBoolean(Persist);
        }
    }
}
