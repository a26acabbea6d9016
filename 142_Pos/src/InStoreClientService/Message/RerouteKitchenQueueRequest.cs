/*
 * Sends a source kitchen queue id, a target kitchen queue id and a persist flag after the base
 * request fields, with Read mirroring Write field for field.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reroutes a kitchen queue to another, for good when persisted.
    /// </summary>
    [XmlSerializeIgnore]
    public class RerouteKitchenQueueRequest : RequestBase
    {
        public int FromKitchenQueueId { get; private set; }

        public int ToKitchenQueueId { get; private set; }

        public bool Persist { get; private set; }

        public RerouteKitchenQueueRequest()
        {
        }

        [JsonConstructor]
        public RerouteKitchenQueueRequest(int fromKitchenQueueId, int toKitchenQueueId, bool persist)
        {
            FromKitchenQueueId = fromKitchenQueueId;
            ToKitchenQueueId = toKitchenQueueId;
            Persist = persist;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // From comes before To on both sides. Both are Int32, so a swap on one side alone
            // would not fail and would reverse the reroute; for example, from 3 to 5 would read as
            // from 5 to 3.
            FromKitchenQueueId = reader.ReadInt32();
            ToKitchenQueueId = reader.ReadInt32();
            Persist = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(FromKitchenQueueId);
            writer.WriteInt32(ToKitchenQueueId);
            writer.WriteBoolean(Persist);
        }
    }
}
