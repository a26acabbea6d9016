/*
 * Describes one order source row of sales, counts, name and terminal fields and serializes them
 * positionally through IReader/IWriter.
 */
using Syrator.Foundation;

namespace Pos.Reports
{
    [XmlSerializeIgnore]
    public class OrderSourceDetail : ISerialize
    {
        public decimal GrossSales { get; set; }
        public bool IsRegisterTerminal { get; set; }
        public int ItemCount { get; set; }
        public string Name { get; set; }
        public decimal NetSales { get; set; }
        public int OrderCount { get; set; }
        public decimal Taxes { get; set; }
        public int TerminalId { get; set; }

        void ISerialize.Read(IReader reader)
        {
            // Fields are read in the order Write emits them, which follows alphabetical property
            // names rather than meaning; adding a field means inserting it at the same spot in
            // both methods.
            GrossSales = reader.ReadDecimal();
            IsRegisterTerminal = reader.ReadBoolean();
            ItemCount = reader.ReadInt32();
            Name = reader.ReadString();
            NetSales = reader.ReadDecimal();
            OrderCount = reader.ReadInt32();
            Taxes = reader.ReadDecimal();
            TerminalId = reader.ReadInt32();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Name uses plain WriteString, not the null-capable variant.
            writer.WriteDecimal(GrossSales);
            writer.WriteBoolean(IsRegisterTerminal);
            writer.WriteInt32(ItemCount);
            writer.WriteString(Name);
            writer.WriteDecimal(NetSales);
            writer.WriteInt32(OrderCount);
            writer.WriteDecimal(Taxes);
            writer.WriteInt32(TerminalId);

        }
    }
}
