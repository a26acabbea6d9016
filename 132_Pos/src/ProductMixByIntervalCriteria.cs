/*
 * Adds a report interval to the product mix criteria. It is stored after the base fields, as an
 * Int16 in binary and through the enum methods in XML.
 */
namespace Pos
{
    using Syrator.Foundation;

    [System.Serializable]
    public class ProductMixByIntervalCriteria : ProductMixCriteria
    {
        public ReportInterval ReportInterval { get; set; }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // The cast back from Int16 is unchecked, so Write and Read must both use Int16 for
            // this field.
            this.ReportInterval = (ReportInterval)reader.ReadInt16();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteInt16((short)this.ReportInterval);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            this.ReportInterval = reader.ReadEnum(nameof(ReportInterval), this.ReportInterval);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum(nameof(ReportInterval), this.ReportInterval);
        }
    }
}
