/*
 * Extends the base report criteria with a report interval, a sales type and an order source. A new
 * instance defaults to net sales and the register and customer portal sources. In binary these
 * fields follow the base fields in a fixed order, and in XML they are stored under their property
 * names.
 */
namespace Pos
{
    using Syrator.Foundation;

    [System.Serializable]
    public class SalesByIntervalCriteria : ReportCriteriaBase
    {
        /// <summary>
        /// A flags combination, so OrderSource can hold several sources at once. The binary form
        /// keeps only the low byte of the value.
        /// </summary>
        private static readonly OrderSource DefaultOrderSource = OrderSource.Register | OrderSource.CustomerPortal;
        public ReportInterval ReportInterval { get; set; }

        public SalesType SalesType { get; set; }

        [XmlSerializeDefault("DefaultOrderSource")]
        public OrderSource OrderSource { get; set; }

        public SalesByIntervalCriteria()
        {
            OrderSource = DefaultOrderSource;
            SalesType = SalesType.Net;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            ReportInterval = (ReportInterval)reader.ReadInt16();
            SalesType = (SalesType)reader.ReadInt16();
            // OrderSource takes one byte, while ReportInterval and SalesType take an Int16 each.
            // All three casts back are unchecked.
            OrderSource = (OrderSource)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt16((short)ReportInterval);
            writer.WriteInt16((short)SalesType);
            writer.WriteByte((byte)OrderSource);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            ReportInterval = reader.ReadEnum(nameof(ReportInterval), ReportInterval);
            SalesType = reader.ReadEnum(nameof(SalesType), SalesType);
            // Unlike the other two values, OrderSource passes DefaultOrderSource rather than its
            // current value as the second argument, and Write passes it as a third argument too.
            OrderSource = reader.ReadEnum(nameof(OrderSource), DefaultOrderSource);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum(nameof(ReportInterval), ReportInterval);
            writer.WriteEnum(nameof(SalesType), SalesType);
            writer.WriteEnum(nameof(OrderSource), OrderSource, DefaultOrderSource);
        }
    }
}
