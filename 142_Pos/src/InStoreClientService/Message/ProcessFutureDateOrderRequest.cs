/*
 * Wraps a whole Order object from Pos.State. It is written after the base request fields through
 * the Null object pair and read back by the same pair.
 */
using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.State;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Hands a future order to the register to process now.
    /// </summary>
    [XmlSerializeIgnore]
    public class ProcessFutureDateOrderRequest : RequestBase
    {
        public Order Order { get; private set; }

        public ProcessFutureDateOrderRequest()
        {
        }

        [JsonConstructor]
        public ProcessFutureDateOrderRequest(Order order)
        {
            // Stores the reference it is given; no copy is made here.
            Order = order;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            Order = reader.ReadObjectNull<Order>();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(Order);
        }
    }
}
