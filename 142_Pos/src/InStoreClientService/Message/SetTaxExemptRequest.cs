/*
 * Turns tax exemption on or off for an order and gives the exemption id. After the base fields,
 * Write puts the Int64 order id, the Boolean flag and the id string, and Read reads them in that
 * order.
 */
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Makes an order tax exempt, or not, with the exemption id.
    /// </summary>
    [XmlSerializeIgnore]
    public class SetTaxExemptRequest : RequestBase
    {
        public long OrderId { get; private set; }

        public bool Exempt { get; private set; }

        /// <summary>
        /// This is a string, not a number, read with the Null variant; both the flag and this id
        /// are sent whether the order is exempt or not.
        /// </summary>
        public string TaxExemptId { get; private set; }

        public SetTaxExemptRequest()
        {
        }

        [JsonConstructor]
        public SetTaxExemptRequest(long orderId, bool exempt, string taxExemptId)
        {
            OrderId = orderId;
            Exempt = exempt;
            TaxExemptId = taxExemptId;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            OrderId = reader.ReadInt64();
            Exempt = reader.ReadBoolean();
            TaxExemptId = reader.ReadStringNull();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt64(OrderId);
            writer.WriteBoolean(Exempt);
            writer.WriteStringNull(TaxExemptId);
        }
    }
}
