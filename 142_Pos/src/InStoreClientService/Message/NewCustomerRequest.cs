/*
 * Wraps one Customer object in a request. Write emits the base request fields first, then the
 * customer through the Null object pair, and Read must take them back in that order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Adds a customer; the register answers with its id.
    /// </summary>
    [XmlSerializeIgnore]
    public class NewCustomerRequest : RequestBase
    {
        public Customer Customer { get; private set; }

        public NewCustomerRequest()
        {
        }

        [JsonConstructor]
        public NewCustomerRequest(Customer customer)
        {
            Customer = customer;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Read must mirror Write, with the same order and the same Null variant, or every
            // later value is taken from the wrong place in the stream.
            Customer = reader.ReadObjectNull<Customer>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(Customer);
        }
    }
}
