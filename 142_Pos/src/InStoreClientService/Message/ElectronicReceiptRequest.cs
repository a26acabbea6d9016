/*
 * Request message pairing an order id with an email address. Both are serialized after the base
 * fields, as an Int64 then a string.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Sends the receipt of an order to an email address.
    /// </summary>
    [XmlSerializeIgnore]
    public class ElectronicReceiptRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public string EmailAddress { get; private set; }

        public ElectronicReceiptRequest()
        {
        }

        [JsonConstructor]
        public ElectronicReceiptRequest(long orderId, string emailAddress)
        {
            OrderId = orderId;
            EmailAddress = emailAddress;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            // The address uses the StringNull reader and writer pair. Reading it before OrderId
            // would misread both fields.
            EmailAddress = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteStringNull(EmailAddress);
        }
    }
}
