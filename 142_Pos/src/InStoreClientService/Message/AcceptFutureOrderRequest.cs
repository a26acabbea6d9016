/*
 * Wraps an order and a flag for suppressing its confirmation email as a request message. It can be
 * built from JSON through the annotated constructor or read from a binary stream. Write emits the
 * base fields, then the order, then the flag, and Read takes them back in that same order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class AcceptFutureOrderRequest : RequestBase
    {
        public Order Order { get; set; }
        public bool SuppressConfirmationEmail { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AcceptFutureOrderRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public AcceptFutureOrderRequest(Order order, bool suppressConfirmationEmail = false)
        {
            Order = order;
            SuppressConfirmationEmail = suppressConfirmationEmail;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Order = reader.ReadObject<Order>();
            SuppressConfirmationEmail = reader.ReadBoolean();
        }

        /// <summary>
        /// Any new field must go at the same position here and in Read, or every later field would
        /// be decoded from the wrong bytes.
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Order);
            writer.WriteBoolean(SuppressConfirmationEmail);
        }
    }
}
