using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Links a loyalty card to a customer.
    /// </summary>
    [XmlSerializeIgnore]
    public class AddLoyaltyCardToCustomerRequest : RequestBase
    {
        /// <summary>
        /// Token for a specific customer.
        /// </summary>
        public Guid CustomerId { get; private set; }
        /// <summary>
        /// The id of the loyalty card.
        /// </summary>
        public int LoyaltyCardId { get; private set; }

        public AddLoyaltyCardToCustomerRequest()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public AddLoyaltyCardToCustomerRequest(Guid customerId, int loyaltyCardId)
        {
            // The setters are private, so values come only from this constructor or from Read.
            CustomerId = customerId;
            LoyaltyCardId = loyaltyCardId;
        }

        /// <summary>
        /// Read the message using a reader.
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The Guid comes before the card id, matching Write.
            CustomerId = reader.ReadGuid();
            LoyaltyCardId = reader.ReadInt32();
        }

        /// <summary>
        /// Write the message using a writer.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteGuid(CustomerId);
            writer.WriteInt32(LoyaltyCardId);
        }
    }
}
