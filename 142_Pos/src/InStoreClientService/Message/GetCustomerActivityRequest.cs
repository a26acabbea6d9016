/*
 * Request message naming a customer by Guid and carrying three include flags. They are serialized
 * after the base fields as a Guid and three Booleans.
 */
using System;
using Newtonsoft.Json;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Asks for a customer's activity: the flags say which of the reply's three lists (orders,
    /// loyalty data entries, loyalty awards) are wanted.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetCustomerActivityRequest : RequestBase
    {
        public Guid CustomerId { get; private set; }

        public bool IncludeOrders { get; private set; }

        public bool IncludeLoyaltyDataEntries { get; private set; }

        public bool IncludeLoyaltyAwards { get; private set; }

        public GetCustomerActivityRequest()
        {
        }

        /// <summary>
        /// Json.NET matches these parameters to the JSON fields by name, so renaming one without
        /// its property leaves that flag false after deserialization.
        /// </summary>
        [JsonConstructor]
        public GetCustomerActivityRequest(Guid customerId, bool includeOrders, bool includeLoyaltyDataEntries, bool includeLoyaltyAwards)
        {
            CustomerId = customerId;
            IncludeOrders = includeOrders;
            IncludeLoyaltyDataEntries = includeLoyaltyDataEntries;
            IncludeLoyaltyAwards = includeLoyaltyAwards;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            CustomerId = reader.ReadGuid();
            // The three Booleans share a type, so only their read order tells them apart. Reading
            // IncludeLoyaltyAwards first would give the awards flag the orders flag's value.
            IncludeOrders = reader.ReadBoolean();
            IncludeLoyaltyDataEntries = reader.ReadBoolean();
            IncludeLoyaltyAwards = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(CustomerId);
            writer.WriteBoolean(IncludeOrders);
            writer.WriteBoolean(IncludeLoyaltyDataEntries);
            writer.WriteBoolean(IncludeLoyaltyAwards);
        }
    }
}
