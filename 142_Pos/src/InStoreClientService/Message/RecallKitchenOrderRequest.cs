/*
 * Names a kitchen queue and a kitchen order by int ids and adds one DateTime. All three are
 * written after the base request fields and read back in the same order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Recalls a bumped kitchen order to a kitchen queue.
    /// </summary>
    [XmlSerializeIgnore]
    public class RecallKitchenOrderRequest : RequestBase
    {
        public int KitchenQueueId { get; private set; }

        public int KitchenOrderId { get; private set; }

        /// <summary>
        /// The JsonConstructor parameter lastRecallTimeWithRecallLastBumpedBehavior must keep
        /// matching this property's name for Newtonsoft.Json to fill it.
        /// </summary>
        public DateTime LastRecallTimeWithRecallLastBumpedBehavior { get; private set; }

        public RecallKitchenOrderRequest()
        {
        }

        [JsonConstructor]
        public RecallKitchenOrderRequest(int kitchenQueueId, int kitchenOrderId, DateTime lastRecallTimeWithRecallLastBumpedBehavior)
        {
            KitchenQueueId = kitchenQueueId;
            KitchenOrderId = kitchenOrderId;
            LastRecallTimeWithRecallLastBumpedBehavior = lastRecallTimeWithRecallLastBumpedBehavior;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            KitchenQueueId = reader.ReadInt32();
            KitchenOrderId = reader.ReadInt32();
            // ReadDateTime pairs with WriteDateTime. The two ids come first, queue before order,
            // so swapping them on one side would exchange the two ids on arrival.
            LastRecallTimeWithRecallLastBumpedBehavior = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(KitchenQueueId);
            writer.WriteInt32(KitchenOrderId);
            writer.WriteDateTime(LastRecallTimeWithRecallLastBumpedBehavior);
        }
    }
}
