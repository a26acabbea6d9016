/*
 * Carries an order id, the id of a deposit on that order and the amount to reverse. Write puts the
 * base request fields first, then an Int64, an Int32 and a decimal, and Read takes them back in
 * that same order. The JsonConstructor attribute tells Json.NET which constructor to use when
 * building the request from JSON.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reverses an amount of a deposit made on an order.
    /// </summary>
    [XmlSerializeIgnore]
    public class ReverseOrderDepositRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public int OrderDepositId { get; private set; }

        public decimal Amount { get; private set; }

        /// <summary>
        /// Leaves all three values at their defaults until Read fills them.
        /// </summary>
        public ReverseOrderDepositRequest()
        {
        }

        [JsonConstructor]
        public ReverseOrderDepositRequest(long orderId, int orderDepositId, decimal amount)
        {
            OrderId = orderId;
            OrderDepositId = orderDepositId;
            Amount = amount;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            OrderDepositId = reader.ReadInt32();
            Amount = reader.ReadDecimal();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteInt32(OrderDepositId);
            writer.WriteDecimal(Amount);
        }
    }
}
