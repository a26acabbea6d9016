/*
 * Reply message holding three optional activity collections. Unlike the requests, it implements
 * ISerialize itself, so no base fields come before them.
 */
using Newtonsoft.Json;
using Pos.Historical;
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// A customer's activity: orders, loyalty data entries and loyalty awards.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetCustomerActivityReply : ISerialize
    {
        public HistoricalOrders Orders { get; private set; }

        public HistoricalLoyaltyDataEntries LoyaltyDataEntries { get; private set; }

        public LoyaltyAwards LoyaltyAwards { get; private set; }

        /// <summary>
        /// Needed by readers that construct the reply before calling Read.
        /// </summary>
        public GetCustomerActivityReply()
        {
        }

        [JsonConstructor]
        public GetCustomerActivityReply(HistoricalOrders orders, HistoricalLoyaltyDataEntries loyaltyDataEntries, LoyaltyAwards loyaltyAwards)
        {
            Orders = orders;
            LoyaltyDataEntries = loyaltyDataEntries;
            LoyaltyAwards = loyaltyAwards;
        }

        /// <summary>
        /// These are explicit interface members, so the object is read or written only through an
        /// ISerialize reference. Each collection uses the ObjectNull pair, in the fixed order
        /// orders, loyalty data entries, awards.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            Orders = reader.ReadObjectNull<HistoricalOrders>();
            LoyaltyDataEntries = reader.ReadObjectNull<HistoricalLoyaltyDataEntries>();
            LoyaltyAwards = reader.ReadObjectNull<LoyaltyAwards>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(Orders);
            writer.WriteObjectNull(LoyaltyDataEntries);
            writer.WriteObjectNull(LoyaltyAwards);
        }
    }
}
