using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The customer a get customer request found, or null when there is none.
    /// </summary>
    [XmlSerializeIgnore]
    public class GetCustomerReply : ISerialize
    {
        public Customer Customer { get; private set; }

        public GetCustomerReply()
        {
        }

        [JsonConstructor]
        public GetCustomerReply(Customer customer)
        {
            Customer = customer;
        }

        void ISerialize.Read(IReader reader)
        {
            Customer = reader.ReadObjectNull<Customer>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObjectNull(Customer);
        }
    }
}
