/*
 * Carries the customers a lookup found, as a CustomerDictionary. It is written and read as one
 * object with the Null variants, or bound from JSON by the constructor's parameter name.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The customers matching a lookup, by id.
    /// </summary>
    [XmlSerializeIgnore]
    public class LookupCustomerReply : ISerialize
    {
        public CustomerDictionary Customers { get; private set; }

        public LookupCustomerReply()
        {
        }

        [JsonConstructor]
        public LookupCustomerReply(CustomerDictionary customers)
        {
            Customers = customers;
        }

        void ISerialize.Read(IReader reader)
        {
            // Must pair with WriteObjectNull in Write.
            Customers = reader.ReadObjectNull<CustomerDictionary>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(Customers);
        }
    }
}
