/*
 * Wraps one Customer object for the binary stream and for JSON. The object is written whole after
 * the base fields through the object writer's Null variant.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Saves the changes to a customer.
    /// </summary>
    [XmlSerializeIgnore]
    public class UpdateCustomerRequest : RequestBase
    {
        public Customer Customer { get; private set; }

        public UpdateCustomerRequest()
        {
        }

        [JsonConstructor]
        public UpdateCustomerRequest(Customer customer)
        {
            Customer = customer;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The type argument must be Customer, the same type Write hands to WriteObjectNull.
            Customer = reader.ReadObjectNull<Customer>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(Customer);
        }
    }
}
