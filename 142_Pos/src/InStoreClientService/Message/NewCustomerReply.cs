/*
 * Carries one customer Guid as a reply. The explicit ISerialize Read and Write members move it
 * through the binary reader and writer, and the JsonConstructor fills it when the reply arrives as
 * JSON.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// The id of the customer the register added.
    /// </summary>
    [XmlSerializeIgnore]
    public class NewCustomerReply : ISerialize
    {
        public Guid CustomerId { get; private set; }

        public NewCustomerReply()
        {
        }

        [JsonConstructor]
        public NewCustomerReply(Guid customerId)
        {
            CustomerId = customerId;
        }

        void ISerialize.Read(IReader reader)
        {
            CustomerId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(CustomerId);
        }
    }
}
