/*
 * Request to move an order to another lane, carrying an int lane id and a long order id. After the
 * base fields, Read and Write handle LaneId as int32 and then OrderId as int64.
 */
using Syrator.Foundation;
using Pos.InStoreClientService.Data;
using Pos.State.Data;
using Pos.State.Ordering;
using Newtonsoft.Json;
using Pos.InStoreClientService.Utilities;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class ChangeOrderLaneRequest : RequestBase
    {
        public int LaneId { get; set; }
        public long OrderId { get; set; }

        public ChangeOrderLaneRequest() { }

        [JsonConstructor]
        public ChangeOrderLaneRequest(int laneId, long orderId)
        {
            LaneId = laneId;
            OrderId = orderId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Reading OrderId before LaneId would misread both values, since their widths differ.
            LaneId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(LaneId);
            writer.WriteInt64(OrderId);
        }
    }
}
