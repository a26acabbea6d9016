/*
 * One card number range, keyed by Id, with decimal Bottom and Top bounds, serialized to binary and
 * XML. Both formats use the order Bottom, Id, Top. XML Read keeps current values for missing
 * elements.
 */
using Syrator.Foundation;
using Syrator.Settings.Common;
using System;

namespace Pos
{
    [Serializable]
    public class SVSCardNumberRange : ISerialize, IUniqueKeyInt32, IXmlSerialize
    {
        public decimal Bottom { get; set; }

        public int Id { get; set; }

        public decimal Top { get; set; }

        #region Read & Write Binary & Xml Methods

        void ISerialize.Read(IReader reader)
        {
            // The order Bottom, Id, Top must match Write exactly.
            this.Bottom = reader.ReadDecimal();
            this.Id = reader.ReadInt32();
            this.Top = reader.ReadDecimal();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteDecimal(this.Bottom);
            writer.WriteInt32(this.Id);
            writer.WriteDecimal(this.Top);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // Each fallback is the current value, so a missing Top keeps whatever the instance
            // already holds.
            this.Bottom = reader.ReadDecimal("Bottom", this.Bottom);
            this.Id = reader.ReadInt32("Id", this.Id);
            this.Top = reader.ReadDecimal("Top", this.Top);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteDecimal("Bottom", this.Bottom);
            writer.WriteInt32("Id", this.Id);
            writer.WriteDecimal("Top", this.Top);
        }

        #endregion
    }
}
