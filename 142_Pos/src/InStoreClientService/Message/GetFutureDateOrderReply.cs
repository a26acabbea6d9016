/*
 * Wraps one Order and serializes it as a single nested object. ISerialize is implemented directly
 * with no virtual hooks, so a subclass cannot change the format by overriding. The parameterless
 * form leaves the order null until Read replaces it.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State;

    public class GetFutureDateOrderReply : ISerialize
    {
        private Order _order;

        public Order Order { get { return _order; } }

        public GetFutureDateOrderReply()
        {
        }

        [JsonConstructor]
        public GetFutureDateOrderReply(Order order)
        {
            _order = order;
        }

        void ISerialize.Read(IReader reader)
        {
            _order = reader.ReadObject<Order>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(_order);
        }
    }
}
