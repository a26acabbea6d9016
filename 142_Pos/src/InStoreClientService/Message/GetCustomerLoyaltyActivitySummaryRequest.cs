/*
 * Asks for a customer's loyalty activity summary, naming the customer, the loyalty card and the
 * order. The empty constructor serves deserialization, and the JSON constructor binds by parameter
 * name. Read and Write move the three fields after the base request's own.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks for a summary of a customer's loyalty activity (today, this cycle and overall), for a loyalty card and order.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetCustomerLoyaltyActivitySummaryRequest : RequestBase
    {
        public Guid CustomerId { get; private set; }

        public int LoyaltyCardId { get; private set; }

        public long OrderId { get; private set; }

        public GetCustomerLoyaltyActivitySummaryRequest()
        {
        }

        [JsonConstructor]
        public GetCustomerLoyaltyActivitySummaryRequest(Guid customerId, int loyaltyCardId, long orderId)
        {
            CustomerId = customerId;
            LoyaltyCardId = loyaltyCardId;
            OrderId = orderId;
        }

        protected override void Read(IReader reader)
        {
            // Base fields come first. The three fields then follow in the exact order Write puts
            // them, since nothing in the stream marks which value is which.
            base.Read(reader);
            CustomerId = reader.ReadGuid();
            LoyaltyCardId = reader.ReadInt32();
            OrderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32(LoyaltyCardId);
            writer.WriteInt64(OrderId);
        }
    }
}
