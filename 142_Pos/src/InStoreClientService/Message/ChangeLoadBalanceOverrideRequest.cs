/*
 * Request to change a load-balance override on a kitchen queue, carrying two int ids and a flag
 * for whether the override has an end time. The setters are private, so values come only from a
 * constructor or from Read.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State;
using Pos.State.Data;
using Pos.InStoreClientService.Data;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class ChangeLoadBalanceOverrideRequest : RequestBase
    {
        public int KitchenQueueId { get; private set; }
        public int LoadBalanceOverrideId { get; private set; }
        public bool HasEndTime { get; private set; }

        public ChangeLoadBalanceOverrideRequest()
        {
        }

        [JsonConstructor]
        public ChangeLoadBalanceOverrideRequest(int kitchenQueueId, int loadBalanceOverrideId, bool hasEndTime)
        {
            KitchenQueueId = kitchenQueueId;
            LoadBalanceOverrideId = loadBalanceOverrideId;
            HasEndTime = hasEndTime;
        }

        protected override void Read(IReader reader)
        {
            // After the base fields the order is KitchenQueueId (int32), LoadBalanceOverrideId
            // (int32), then HasEndTime (boolean); Write uses the same order, and the two must
            // change together.
            base.Read(reader);
            KitchenQueueId = reader.ReadInt32();
            LoadBalanceOverrideId = reader.ReadInt32();
            HasEndTime = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(KitchenQueueId);
            writer.WriteInt32(LoadBalanceOverrideId);
            writer.WriteBoolean(HasEndTime);
        }
    }
}
