/*
 * Adds a report display type to the product mix criteria, serialized after all ProductMixCriteria
 * fields in both binary and XML form.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
    public class ProductMixByItemGroupCriteria : ProductMixCriteria
    {
        #region Public Properties

        public ReportDisplayType ReportDisplayType { get; set; }

        #endregion

        #region Read/Write/Clone

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // In binary form the enum travels as one byte, so only members valued 0 to 255 survive
            // a Write and Read unchanged.
            this.ReportDisplayType = (ReportDisplayType)reader.ReadByte();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteByte((byte)this.ReportDisplayType);
        }

        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);
            // The XML form keys the enum under the name ReportDisplayType, matching Write.
            this.ReportDisplayType = reader.ReadEnum("ReportDisplayType", this.ReportDisplayType);
        }

        protected override void Write(IXmlWriter writer)
        {
            base.Write(writer);
            writer.WriteEnum("ReportDisplayType", this.ReportDisplayType);
        }

        #endregion
    }
}
