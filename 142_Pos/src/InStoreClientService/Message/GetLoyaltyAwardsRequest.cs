/*
 * Asks for a customer's loyalty awards, with a flag for whether redeemed rewards come back too.
 * After the base request's fields it writes the customer Guid and then the flag as a Boolean.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request for a customer's loyalty awards.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetLoyaltyAwardsRequest : RequestBase
    {
        public Guid CustomerId { get; private set; }

        public bool IncludeRedeemedRewards { get; private set; }

        public GetLoyaltyAwardsRequest()
        {
        }

        [JsonConstructor]
        public GetLoyaltyAwardsRequest(Guid customerId, bool includeRedeemedRewards)
        {
            CustomerId = customerId;
            IncludeRedeemedRewards = includeRedeemedRewards;
        }

        protected override void Read(IReader reader)
        {
            // Base fields come first, then the Guid and the flag, in the order Write puts them.
            // Changing the order on one side only misreads every later value.
            base.Read(reader);
            CustomerId = reader.ReadGuid();
            IncludeRedeemedRewards = reader.ReadBoolean();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(CustomerId);
            writer.WriteBoolean(IncludeRedeemedRewards);
        }
    }
}
