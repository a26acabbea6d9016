/*
 * Carries a lane, the terminal's order Guid and numeric id, a training flag, a pickup time and
 * three contact strings. Values arrive in one of two ways: through the JsonConstructor, whose
 * parameter names Newtonsoft.Json matches to the properties, or through Read, which fills them
 * from the binary reader after the base request fields. Write emits the same fields in the same
 * order, so the two methods form one wire layout that both ends must share.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks the register to open a new order in a lane, under the id the terminal generated; the
    /// register may answer with the id of an empty order it already holds for the terminal.
    /// </summary>
    [XmlSerializeIgnore]
    public class NewOrderRequest : RequestBase
    {
        public int LaneId { get; private set; }

        public Guid OrderGuid { get; private set; }

        public long OrderId { get; private set; }

        public bool IsTraining { get; private set; }

        public DateTime PickupTime { get; private set; }

        public string CustomerName { get; private set; }

        public string CustomerPhone { get; private set; }

        public string CustomerEmail { get; private set; }

        /// <summary>
        /// Leaves every property at its default until Read or a caller fills it: LaneId 0,
        /// OrderGuid empty and the strings null.
        /// </summary>
        public NewOrderRequest()
        {
        }

        [JsonConstructor]
        public NewOrderRequest(int laneId, Guid orderGuid, long orderId, bool isTraining, DateTime pickupTime, string customerName, string customerPhone, string customerEmail)
        {
            LaneId = laneId;
            OrderGuid = orderGuid;
            OrderId = orderId;
            IsTraining = isTraining;
            PickupTime = pickupTime;
            CustomerName = customerName;
            CustomerPhone = customerPhone;
            CustomerEmail = customerEmail;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            LaneId = reader.ReadInt32();
            OrderGuid = reader.ReadGuid();
            OrderId = reader.ReadInt64();
            IsTraining = reader.ReadBoolean();
            PickupTime = reader.ReadDateTime();
            // Read and Write must use the same string pair for each of these three fields, in this
            // order, or the later fields are misread.
            CustomerName = reader.ReadStringNull();
            CustomerPhone = reader.ReadStringNull();
            CustomerEmail = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt32(LaneId);
            writer.WriteGuid(OrderGuid);
            writer.WriteInt64(OrderId);
            writer.WriteBoolean(IsTraining);
            writer.WriteDateTime(PickupTime);
            writer.WriteStringNull(CustomerName);
            writer.WriteStringNull(CustomerPhone);
            writer.WriteStringNull(CustomerEmail);
        }
    }
}
