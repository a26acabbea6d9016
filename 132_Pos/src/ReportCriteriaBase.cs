/*
 * Holds the criteria every report shares and persists them in binary and XML. The interface
 * methods are explicit and only forward to protected virtual Read and Write. A derived criteria
 * class overrides those, calls base first, and then handles its own fields, which keeps the shared
 * fields at the front of the binary stream.
 */
using System;
using Pos.Reporting;
using Syrator.Foundation;

namespace Pos
{
    /// <summary>
    /// The criteria every report shares: the report type, its dates and the locations it covers.
    /// Derived criteria add their own fields after these in Read and Write.
    /// </summary>
    [Serializable]
    public class ReportCriteriaBase : ISerialize, IXmlSerialize
    {
        public ReportCriteriaBase()
        {
            // Dates and LocationIds start as empty objects rather than null.
            Dates = new DateRange();
            LocationIds = new GuidList();
        }

        public ReportType ReportType { get; set; }

        public ReportDateType DateType { get; set; }

        public DateRange Dates { get; set; }

        public GuidList LocationIds { get; set; }

        #region Read/Write Methods

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            Read(reader);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            Write(writer);
        }

        protected virtual void Read(IReader reader)
        {
            // Each enum is stored as a single byte, so only underlying values 0 to 255 round-trip;
            // Write casts to byte and Read casts back.
            ReportType = (ReportType)reader.ReadByte();
            DateType = (ReportDateType)reader.ReadByte();
            // ReadObject replaces the constructor's objects with those held in the stream.
            Dates = reader.ReadObject<DateRange>();
            LocationIds = reader.ReadObject<GuidList>();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteByte((byte)ReportType);
            writer.WriteByte((byte)DateType);
            writer.WriteObject(Dates);
            writer.WriteObject(LocationIds);
        }

        protected virtual void Read(IXmlReader reader)
        {
            // The XML form names each element, so its order need not match the binary one.
            ReportType = reader.ReadEnum("ReportType", ReportType);
            DateType = reader.ReadEnum("DateType", DateType);
            Dates = reader.ReadObject("Dates", Dates);
            LocationIds = reader.ReadObject("LocationIds", LocationIds);
        }

        protected virtual void Write(IXmlWriter writer)
        {
            writer.WriteEnum("ReportType", ReportType);
            writer.WriteEnum("DateType", DateType);
            writer.WriteObject("Dates", Dates);
            writer.WriteObject("LocationIds", LocationIds);
        }

        #endregion
    }
}
