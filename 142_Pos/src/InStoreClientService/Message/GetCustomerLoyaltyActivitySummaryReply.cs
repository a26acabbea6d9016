/*
 * Carries a customer's loyalty activity summary in a reply. It is either moved through the binary
 * stream by ISerialize or bound from JSON through the constructor marked for Newtonsoft.Json.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Loyalty;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The summary of a customer's loyalty activity.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetCustomerLoyaltyActivitySummaryReply : ISerialize
    {
        public LoyaltyActivitySummary LoyaltyActivitySummary { get; private set; }

        public GetCustomerLoyaltyActivitySummaryReply()
        {
        }

        [JsonConstructor]
        public GetCustomerLoyaltyActivitySummaryReply(LoyaltyActivitySummary loyaltyActivitySummary)
        {
            LoyaltyActivitySummary = loyaltyActivitySummary;
        }

        void ISerialize.Read(IReader reader)
        {
            // The reply's stream body is this one object, so Read must keep using the same Null
            // variant that Write uses.
            LoyaltyActivitySummary = reader.ReadObjectNull<LoyaltyActivitySummary>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(LoyaltyActivitySummary);
        }
    }
}
