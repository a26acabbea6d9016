/*
 * Carries one order id as a 64-bit integer after the RequestBase fields. Read and Write both use
 * the Int64 methods; narrowing only one side to Int32 would break the round trip.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.State;

    public class GetFutureDateOrderRequest : RequestBase
    {
        private long _orderId;

        public long OrderId { get { return _orderId; } }

        /// <summary>
        /// Leaves the order id at 0 until Read fills it.
        /// </summary>
        public GetFutureDateOrderRequest()
        {
        }

        [JsonConstructor]
        public GetFutureDateOrderRequest(long orderId)
        {
            _orderId = orderId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            _orderId = reader.ReadInt64();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(_orderId);
        }
    }
}
