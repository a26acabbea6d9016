/*
 * Carries a customer's past orders in a reply, written and read as one object through ISerialize
 * or bound from JSON by the constructor's parameter name.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Historical;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The past orders of a customer.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetHistoricalOrdersReply : ISerialize
    {
        public HistoricalOrders Orders { get; private set; }

        public GetHistoricalOrdersReply()
        {
        }

        [JsonConstructor]
        public GetHistoricalOrdersReply(HistoricalOrders orders)
        {
            Orders = orders;
        }

        void ISerialize.Read(IReader reader)
        {
            // This object is the whole stream body, so Read and Write must keep using the same
            // Null variant.
            Orders = reader.ReadObjectNull<HistoricalOrders>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(Orders);
        }
    }
}
