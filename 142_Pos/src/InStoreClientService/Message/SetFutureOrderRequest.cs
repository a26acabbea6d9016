/*
 * Turns an order into a future order with the customer's name, phone and email, a pickup time and
 * a lane, plus two flags: whether the order is being edited and whether the end of day triggered
 * the call. Write emits the base fields, the Int64 order id, three strings, the DateTime, the
 * Int32 lane and two Booleans, and Read takes them back in that order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Makes an order a future order for a customer, picked up at a time in a lane.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetFutureOrderRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public string CustomerName { get; private set; }

        public string CustomerPhone { get; private set; }

        public string CustomerEmail { get; private set; }

        public DateTime PickupTime { get; private set; }

        public int LaneId { get; private set; }

        public bool IsOrderBeingEdited { get; private set; }

        public bool EndOfDayTriggered { get; private set; }

        public SetFutureOrderRequest()
        {
        }

        [JsonConstructor]
        public SetFutureOrderRequest(long orderId, string customerName, string customerPhone, string customerEmail, DateTime pickupTime, int laneId, bool isOrderBeingEdited, bool endOfDayTriggered)
        {
            OrderId = orderId;
            CustomerName = customerName;
            CustomerPhone = customerPhone;
            CustomerEmail = customerEmail;
            PickupTime = pickupTime;
            LaneId = laneId;
            IsOrderBeingEdited = isOrderBeingEdited;
            EndOfDayTriggered = endOfDayTriggered;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // Name, phone and email are three strings in a row, so a swap in only one method would
            // still read cleanly but put the phone number in the name.
            CustomerName = reader.ReadStringNull();
            CustomerPhone = reader.ReadStringNull();
            CustomerEmail = reader.ReadStringNull();
            PickupTime = reader.ReadDateTime();
            LaneId = reader.ReadInt32();
            // Both flags are Booleans, so swapping their order in only one method would give each
            // flag the other's value without any read failing.
            IsOrderBeingEdited = reader.ReadBoolean();
            EndOfDayTriggered = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteStringNull(CustomerName);
            writer.WriteStringNull(CustomerPhone);
            writer.WriteStringNull(CustomerEmail);
            writer.WriteDateTime(PickupTime);
            writer.WriteInt32(LaneId);
            writer.WriteBoolean(IsOrderBeingEdited);
            writer.WriteBoolean(EndOfDayTriggered);
        }
    }
}
